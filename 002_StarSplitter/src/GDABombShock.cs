/*
 * Flies toward its target and, on striking an eligible object, plants a detonator on it, then
 * chains to other objects near that first hit and plants one on each it reaches. OutDamage drives
 * the chain: each plant blacklists the object, FindEnemy picks the next, and Move switches from
 * free flight to chasing it. Update ends the bomb after idleTime without a hit or after time
 * seconds of chaining, and Die blows every planted detonator before the bomb itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GDABombShock : GDABomb
{
	/// <summary>
	/// Object being chased after the first hit; null when FindEnemy found nothing.
	/// </summary>
	private TargetCursor.PotentialEnemy currentEnemy;
	private Vector3 vel;
	private bool isStartTimer;

	private float idleTimer;
	private float timer;

	private bool isSnapped;
	/// <summary>
	/// Position of the first struck object; FindEnemy searches around it for the whole chain, since
	/// later hits do not update it.
	/// </summary>
	private Vector3 snapPosition;

	private const string WebName = "web01";
	public GameObject detonatorPrefab;

	public float smooth = 0.1f;
	public float maxSpeed = 3000;
	public float detonatorRadius = 0.2f;
	public float minDamag = 0.2f;
	public float actionRadius = 2;
	public float idleTime = 2;
	public float time = 5f;
	public float detonatorOffset;

	/// <summary>
	/// Objects that already carry a detonator; PotentialEnemies leaves them out so none is picked
	/// twice.
	/// </summary>
	List<TargetCursor.PotentialEnemy> enemyBlackList = new List<TargetCursor.PotentialEnemy>();
	List<BombDetonator> detonators = new List<BombDetonator>();

	List<TargetCursor.PotentialEnemy> PotentialEnemies
	{
		get
		{
			// Rebuilt on every read: live, non-loot objects not named web01, not blacklisted and
			// ahead of the ship on z.
			return TargetCursor.potentialEnemys.Where((enemy) => enemy.gObject != null  
			                                          	&& enemy.gObject.cObj != GameDamager.ConflictObject.Loot 
			                                          	&& enemy.gObject.name != WebName
			                                          	&& !enemyBlackList.Contains(enemy)
			                                          	&& enemy.gObject.transform.position.z > ShipPosition.z).ToList();
		}
	}

	public override void Ini()
	{
		base.Ini();
		switch (owner)
		{
			case WeaponOwner.Player:
				if (TargetCursor.Enemy != null)
				{
					targeting = true;
				}
				else
				{
					targeting = false;
				}
				break;
			case WeaponOwner.Droid:
				targeting = true;
				break;
		}

		isStartTimer = true;
	}
	public override void Move()
	{
		base.Move();
		if (!isSnapped)
		{
			root.transform.position = Vector3.SmoothDamp(root.transform.position, targetVector, ref vel, 0.1f, colSpeed);
		}
		else
		{
			if (currentEnemy != null && currentEnemy.gObject != null)
			{
				targetTransform = currentEnemy.gObject.transform;
				// Once snapped, the bomb's own transform, not root, homes on the current target.
				transform.position = Vector3.SmoothDamp(transform.position, targetTransform.position, ref vel, smooth);
			}
		}
	}
	public override void Update()
	{
		if (!GameGlodal.Pause && isStartTimer && !isSnapped)
			idleTimer += Time.deltaTime;
		if (!GameGlodal.Pause && isSnapped)
			timer += Time.deltaTime;
		// idleTimer grows only before the first hit and timer only after it, so with idleTime 2
		// and time 5 the bomb lasts at most 2 s unsnapped and 5 s once chaining.
		if (idleTimer > idleTime || timer > time)
			Die();
		base.Update();
	}
	/// <summary>
	/// Incoming damage is ignored, so hits cannot destroy the bomb.
	/// </summary>
	public override void InDamage(float damag, GameDamager enemy, Vector3 pos)
	{
	}

	public override void OutDamage(GameDamager enemy, Vector3 pos)
	{
		
		if (enemy == null)
			return;
		
		Vector3 bombPos = Vector3.zero;
		// Any struck object takes minDamag, even one that is not a valid target.
		enemy.InDamage(minDamag, this, transform.position);
		if (!isSnapped)
		{
			foreach (TargetCursor.PotentialEnemy pEnemy in PotentialEnemies)
			{
				if (pEnemy.gObject == enemy)
				{
					// Offset from the object's centre to the hit point, pushed detonatorOffset
					// further out; a hit 1 unit from centre with offset 0.5 gives a vector of
					// length 1.5.
					bombPos = (pos - pEnemy.gObject.transform.position).normalized * ((pos - pEnemy.gObject.transform.position).magnitude + detonatorOffset);
					snapPosition = enemy.transform.position;
					PlaceBomb(pEnemy, bombPos);
					enemyBlackList.Add(pEnemy);
					// Blacklisting before the search keeps the object just hit from being chosen
					// again.
					currentEnemy = FindEnemy();
					if (currentEnemy == null)
						Die();
					targeting = false;
					isSnapped = true;
					return;
				}
			}
		}
		else
		{
			// After snapping, only contact with the current target plants another detonator.
			if (currentEnemy != null && currentEnemy.gObject != null && currentEnemy.gObject == enemy)
			{
				bombPos = (pos - currentEnemy.gObject.transform.position).normalized * ((pos - currentEnemy.gObject.transform.position).magnitude + detonatorOffset);
				PlaceBomb(currentEnemy, bombPos);
				enemyBlackList.Add(currentEnemy);
				currentEnemy = FindEnemy();
				if (currentEnemy == null)
					Die();
			}
		}
	}
	TargetCursor.PotentialEnemy FindEnemy()
	{
		// Keeps candidates within actionRadius ticks of snapPosition, then returns the one nearest
		// the bomb itself.
		List<TargetCursor.PotentialEnemy> enemies = PotentialEnemies.Where((enemy) => Vector3.Distance(snapPosition, enemy.gObject.transform.position) <= actionRadius * Tic.ticUnit).ToList();

		if (enemies.Count == 0)
			return null;
		List<TargetCursor.PotentialEnemy> sortedEnemis = enemies.OrderBy((enemy) => enemy == null || enemy.gObject == null ? double.MaxValue : Vector3.Distance(enemy.gObject.transform.position, transform.position)).ToList();
		
		return sortedEnemis.Count > 0 ? sortedEnemis.First() : null;
	}
	
	void PlaceBomb(TargetCursor.PotentialEnemy enemy, Vector3 bombPos)
	{
		if (soundOnCollision != string.Empty)
		{
			SoundKeeper.soundKeeper.PlaySound(soundOnCollision, transform.transform, 1);
		}
		
		// Spawned at the object's position plus bombPos, which is also stored as LocalPos.
		GameObject detonator = Instantiate(detonatorPrefab, bombPos + enemy.gObject.transform.position, Quaternion.identity) as GameObject;
		if (detonator != null)
		{
			BombDetonator bombDetonator = detonator.GetComponent<BombDetonator>();
			if (bombDetonator != null)
			{
				bombDetonator.Damag = colisionDamag;
				bombDetonator.Radius = detonatorRadius;
				bombDetonator.Time = time;
				bombDetonator.LocalPos = bombPos;
				bombDetonator.Enemy = enemy;
				detonators.Add(bombDetonator);
			}
		}
	}
	public override void Die()
	{
		foreach (BombDetonator bombDetonator in detonators)
			if (bombDetonator != null)
				bombDetonator.Blow();
		Blow();
		base.Die();
	}
}
