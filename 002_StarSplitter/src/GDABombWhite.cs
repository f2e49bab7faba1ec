/*
 * Flies toward its target until it is distance ticks from the ship, then stops and pulls nearby
 * enemies into itself for actionTime seconds before exploding. While attracting, Move pins it at
 * its stop point relative to the ship's z, Attract switches off AI on each enemy in range and
 * records it, and FixedUpdate drags their rigidbodies toward the bomb. Die spawns the explosion
 * and switches AI back on for current and recorded enemies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GDABombWhite : GDABomb
{
	Vector3 velocity;

	private const string WebName = "web01";
	public GameObject particles;
	public float attrtactRadius = 2;
	/// <summary>
	/// Distance from the ship, in ticks, at which flight stops and attraction begins.
	/// </summary>
	public float distance;
	public float actionTime;
	public float attractSpeed = 5;

	bool isAttracting;
	Vector3 attractPos;
	/// <summary>
	/// z offset from the ship, kept while attracting so the bomb travels with the ship along z.
	/// </summary>
	float dist;
	float timer;
	/// <summary>
	/// A set, so an enemy caught over many frames is recorded once.
	/// </summary>
	HashSet<TargetCursor.PotentialEnemy> attracted = new HashSet<TargetCursor.PotentialEnemy>();

	List<TargetCursor.PotentialEnemy> PotentialEnemies
	{
		get
		{
			// Recomputed every call around the bomb's current position, so enemies that leave the
			// radius drop out; Die restores them from attracted.
			return TargetCursor.potentialEnemys.Where((enemy) => enemy.gObject != null 
			                                          	&& enemy.gObject.side != GameDamager.ConflictSide.Undead
			                                          	&& enemy.gObject.side != GameDamager.ConflictSide.Player
			                                          	&& enemy.gObject.cObj != GameDamager.ConflictObject.Loot 
			                                          	&& enemy.gObject.name != WebName
			                                          	&& !(enemy.gObject is GDATurel)
			                                          	&& Vector3.Distance(enemy.gObject.transform.position , transform.position) <= Tic.UnitFromTic(attrtactRadius) ).ToList();
		}
	}

	public override void Ini()
	{
		if (particles != null)
		{
			particles.SetActiveRecursively(false);
			// Scaled to the attraction diameter in units (twice the radius) times a fixed 1.21
			// factor.
			particles.transform.localScale = Vector3.one*Tic.UnitFromTic(attrtactRadius)*2*1.21f;
		}
		base.Ini();
		// Reaching the target point does not end this bomb; Attract ends it after actionTime.
		DieOnTargetPos = false;
	}
	public override void Move()
	{
		base.Move();
		if(isAttracting)
		{
			// x and y stay at the stop point, z follows the ship plus dist.
			root.transform.position = new Vector3(attractPos.x, attractPos.y, ShipPosition.z + dist);
			Attract();
		}
		else
		{
			root.transform.position = Vector3.SmoothDamp(root.transform.position, targetVector, ref velocity, 0.1f, colSpeed);
			if (Vector3.Distance(ShipPosition, root.transform.position) >= distance*Tic.ticUnit)
				StartAttracting();
		}
		
	}
	void Attract()
	{
		foreach(TargetCursor.PotentialEnemy enemy in PotentialEnemies)
		{
			attracted.Add(enemy);
			if (enemy.gObject is IIntellectual && (((IIntellectual)enemy.gObject).AiEnabled))
				((IIntellectual)enemy.gObject).AiEnabled = false;
			if (enemy.gObject is GameDamagerActive)
			{
				Vector3 pos = enemy.gObject.transform.position;
				// The object's world position is moved onto its root and its local offset cleared,
				// so it stays where it was.
				enemy.gObject.transform.localPosition = Vector3.zero;
				(enemy.gObject as GameDamagerActive).root.transform.position = pos;
			}
		}
		// timer runs only while attracting, because Attract is called only then.
		if(!GameGlodal.Pause)
			timer += Time.deltaTime;
		if (timer >= actionTime)
			Die();
	}
	void StartAttracting()
	{
		isAttracting = true;
		
		if (particles != null)
		{
			particles.SetActiveRecursively(true);
			if(particles.GetComponent<ParticleEmitter>() != null)
			{
				particles.GetComponent<ParticleEmitter>().Emit();
				particles.GetComponent<ParticleEmitter>().Emit();
				particles.GetComponent<ParticleEmitter>().Emit();
				particles.GetComponent<ParticleEmitter>().Emit();
			}
		}

		attractPos = root.transform.position;
		dist = root.transform.position.z - ShipPosition.z;
		colSpeed = Zoomer.zoom * Zoomer.speed * Tic.SecUnit;
	}

	void FixedUpdate()
	{
		if (!isAttracting)
			return;
		foreach(TargetCursor.PotentialEnemy enemy in PotentialEnemies)
		{
			// attractSpeed is the most distance per physics step; with 5, each enemy moves up to 5
			// units toward the bomb per FixedUpdate, never past it.
			enemy.gObject.rigidbody.MovePosition(Vector3.MoveTowards(enemy.gObject.transform.position, root.transform.position, attractSpeed));
		}
	}

	public override void Die()
	{
		if (blow != null)
		{
			GameObject explode = Instantiate(blow, root.transform.position, Quaternion.identity) as GameObject;
			if (explode != null)
			{
				WidthCompensatorBlow comp = explode.GetComponent<WidthCompensatorBlow>();
				if(comp != null)
				{
					comp.damag = colisionDamag;
					comp.radius = blowRadius;
					comp.time = blowTime;
					comp.Ini();
				}
			}
		}
		// AI is turned back on for enemies in range and for those attracted earlier that are still
		// there and not held by telekinesis.
		foreach (TargetCursor.PotentialEnemy enemy in PotentialEnemies.Union(attracted.Where(enemy => enemy.gObject != null && enemy.gObject.side != GameDamager.ConflictSide.Undead)))
		{
			if (enemy.gObject is IIntellectual &&
				(!((IIntellectual)enemy.gObject).AiEnabled))
				((IIntellectual)enemy.gObject).AiEnabled = true;
			if (enemy.gObject is GameDamagerActive)
			{
				// Same shift as in Attract: root takes the object's world position and the local
				// offset is cleared.
				Vector3 pos = enemy.gObject.transform.position;
				(enemy.gObject as GameDamagerActive).root.transform.position = pos;
				enemy.gObject.transform.localPosition = Vector3.zero;
			}
		}
		base.Die();
	}
}
