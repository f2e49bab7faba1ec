/*
 * Droid that flies by its base movement and shoots at targets. Move always runs the base flight
 * and, when the target is within attackDistance, also fires. TargetEnemy keeps the current enemy
 * while it stays valid, otherwise takes the one with the most hp ahead and in range, falling back
 * to the first environment object ahead. AttackEnemy waits firstDelay, then fires one missile per
 * enabled barrel every countdown seconds, aimed at the target or at a random offset on a miss.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class GDADroidAttacker : GDADroidRandomFlying
{
	public float seeDistance;
	public float attackDistance;
	public float accuracy;
	public List<Transform> weapons;
	
	List<ShotInput.Shuter> shooters;
	TargetCursor.PotentialEnemy currEnemy;

	float lastShotTime;

	public float firstDelay = 0.5f;
	float delayTimer;
	bool isFirstShoot = true;
	
	public override void Ini ()
	{
		base.Ini ();
		shooters = new List<ShotInput.Shuter>();
		// Barrel n uses weapons[n-1], so that entry must exist for each enabled barrel.
		if(droidItem.weapon.barrel1) shooters.Add(new ShotInput.Shuter(weapons[0],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel2) shooters.Add(new ShotInput.Shuter(weapons[1],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel3) shooters.Add(new ShotInput.Shuter(weapons[2],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel4) shooters.Add(new ShotInput.Shuter(weapons[3],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel5) shooters.Add(new ShotInput.Shuter(weapons[4],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel6) shooters.Add(new ShotInput.Shuter(weapons[5],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel7) shooters.Add(new ShotInput.Shuter(weapons[6],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel8) shooters.Add(new ShotInput.Shuter(weapons[7],droidItem.weapon.misslePrefab));
		if(droidItem.weapon.barrel9) shooters.Add(new ShotInput.Shuter(weapons[8],droidItem.weapon.misslePrefab));
	}
	
	TargetCursor.PotentialEnemy TargetEnemy
	{
		get
		{
			List<TargetCursor.PotentialEnemy> enemies = new List<TargetCursor.PotentialEnemy>();

			foreach(TargetCursor.PotentialEnemy enemy in TargetCursor.potentialEnemys)
				if(enemy != null && enemy.gObject != null && enemy.gObject.side == GameDamager.ConflictSide.Enemy && enemy.gObject.cObj != GameDamager.ConflictObject.Loot
					&& Vector3.Distance(enemy.gObject.transform.position, root.transform.position) <= attackDistance)
			{
					if(root.transform.position.z < enemy.gObject.transform.position.z)
						enemies.Add(enemy);
			}
			// The current enemy is kept as long as it still qualifies.
			if(enemies.Contains(currEnemy))
				return currEnemy;
			 
			TargetCursor.PotentialEnemy strongestEnemy = null;
				 
			foreach(TargetCursor.PotentialEnemy enemy in enemies)
			{
				if (strongestEnemy == null)
					strongestEnemy = enemy;
				// Picks the largest hp, not the smallest.
				if (strongestEnemy.gObject.hp < enemy.gObject.hp)
					strongestEnemy = enemy;
			}
			currEnemy = strongestEnemy;
			// With no enemy, currEnemy becomes null and the environment fallback is returned
			// without being stored.
			return strongestEnemy ?? TargetAsteroid;
		}
	}
	
	TargetCursor.PotentialEnemy TargetAsteroid
	{
		get
		{
			foreach(TargetCursor.PotentialEnemy enemy in TargetCursor.potentialEnemys)
			{
				// First environment object ahead on z, with no distance limit.
				if (enemy != null && enemy.gObject != null && enemy.gObject.side == GameDamager.ConflictSide.Envarement && enemy.gObject.cObj != GameDamager.ConflictObject.Loot)
					if(root.transform.position.z < enemy.gObject.transform.position.z)
						return enemy;
			}
			return null;
		}
	}

	public override void Move()
	{
		if (delayTimer < firstDelay)
		{
			if(!GameGlodal.Pause)
				delayTimer+=Time.deltaTime;
		}

		float dist = Mathf.Infinity;
		if (TargetEnemy != null)
		{
			// Each TargetEnemy read rebuilds the list; distance here is from transform, not root.
			dist = Vector3.Distance(transform.position, TargetEnemy.gObject.transform.position);
		}
		if(dist <= attackDistance)
		{
			AttackEnemy();
			SeeMove();
		}
		else if(dist <= seeDistance)
		{
			SeeMove();
		}
		else
		{
			base.Move();
		}
	}
	
	void AttackEnemy()
	{
		if (delayTimer < firstDelay)
			return;

		// The first shot skips the countdown; after it, shots are at least countdown seconds of
		// GameTime apart.
		if (GameGlodal.GameTime - lastShotTime < droidItem.weapon.countdown && !isFirstShoot)
			return;
		isFirstShoot = false;
		GDAMissle missle = null;
		GameObject missleObj = null;
		droidItem.chanceToHit = Mathf.Clamp(droidItem.chanceToHit ,0 ,100);
		// Integer Random.Range gives 0 to 99, so chanceToHit 100 always hits and 0 never does.
		bool isHit = Random.Range(0, 100) < droidItem.chanceToHit;
		Vector3 missedSize = Vector3.zero;
		if (!isHit && TargetEnemy != null)
		{
			float dist = Vector3.Distance(root.transform.position, TargetEnemy.gObject.transform.position);
			// Spread shrinks as accuracy rises: distance 10 and accuracy 75 give range 2.5, each
			// axis offset in [-2.5, 2.5].
			float range = Mathf.Lerp(dist, 0, accuracy/100);
			missedSize = new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(-range, range));
		}
			
		foreach(ShotInput.Shuter shooter in shooters)
		{
			missleObj = Instantiate(shooter.misslePrefab, shooter.weaponIniter.position, Quaternion.identity) as GameObject;
			if (missleObj != null)
			{
				missle = missleObj.GetComponent<GDAMissle>();
			}
			if (missle != null && TargetEnemy != null)
			{
				if(isHit)
					missle.targetTransform = TargetEnemy.gObject.transform;
				else
					missle.targetVector = TargetEnemy.gObject.transform.position + missedSize;
				missle.owner = GDAMissle.WeaponOwner.Droid;
				// Damage is split evenly across barrels, so 30 over 3 barrels is 10 each.
				missle.colisionDamag = droidItem.weapon.damag/shooters.Count;
				missle.speedMove = droidItem.weapon.speed;
				missle.countDown = droidItem.weapon.countdown;
				missle.emiter = shooter.weaponIniter;
				missle.WeaponItem = droidItem;
				missle.Ini();
			}		
		}
		
		lastShotTime = GameGlodal.GameTime;
	}
	
	void SeeMove()
	{
		base.Move();
	}
}
