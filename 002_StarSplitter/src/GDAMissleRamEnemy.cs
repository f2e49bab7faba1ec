/*
 * An enemy ram missile that moves straight at targetVector by up to speed units per Move call. It
 * grows from startScale to endScale as the remaining distance shrinks. It ignores damage from
 * Undead-side damagers, and damagedEnemies makes it deal OutDamage at most once to each damager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public sealed class GDAMissleRamEnemy : GDAMissle
{
	public Vector3 startScale;
	public Vector3 endScale;

	public float speed = 1f;
	
	public float emitDistance = 0.07f;

	private float startDistance;

	private ScaleObject scaleComponent;

	private List<GameDamager> damagedEnemies = new List<GameDamager>();

	public override void Ini()
	{
		base.Ini();
		
		// The distance at spawn, taken before the emit offset, marks scale ratio 0.
		startDistance = Vector3.Distance(emiter.position, targetVector);

		transform.localScale = startScale;
		transform.position = new Vector3(transform.position.x, transform.position.y,
			transform.position.z - Tic.UnitFromTic(emitDistance));
		
		DieOnTargetPos = false;

		scaleComponent = gameObject.AddComponent<ScaleObject>();
	}
	
	public override void Move()
	{
		base.Move();
		
		// The step is speed units per call and is not scaled by deltaTime.
		root.transform.position = Vector3.MoveTowards(root.transform.position, targetVector, speed);

		if(scaleComponent != null)
		{
			// InverseLerp from startDistance down to 0: with half the start distance left, the
			// ratio is 0.5.
			float distanceRatio = Mathf.InverseLerp(startDistance, 0f, Vector3.Distance(root.transform.position, targetVector));
			scaleComponent.ScaleByValue(gameObject, distanceRatio, startScale, endScale, 0.05f);
		}
	}
	
	public override void InDamage(float damag, GameDamager enemy, Vector3 pos)
	{
		if(enemy.side != ConflictSide.Undead)
		{
			base.InDamage(damag, enemy, pos);
		}
	}
	
	public override void OutDamage(GameDamager enemy, Vector3 pos)
	{
		if(enemy.side != ConflictSide.Undead)
		{
			if(damagedEnemies.Contains(enemy))
			{
				return;
			}

			damagedEnemies.Add(enemy);

			base.OutDamage(enemy, pos);
		}
	}
	
	public override void Die()
	{
		base.Die();
		
		moveActive = false;
	}
}
