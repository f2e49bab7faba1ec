/*
 * A telekinesis missile that grabs the enemy under the target cursor, drags it to a slot in front
 * of the ship, then throws it or kills it. Ini captures the enemy only if it passes the
 * PotentialEnemies filter. It makes the enemy Undead with its AI off and registers it with the
 * static EnemiesPlaceholders, which gives formation offsets for up to five captures. Move drags
 * the enemy until actionTime, or until maxCaptureTime once maxEnemyCount captures are held, and
 * then throws it. Die restores the enemy's side and AI, unregisters, and kills the enemy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

public sealed class GDAMissleTelekinesis : GDAMissle
{
	public GameObject trailPrefab;
	public GameObject sphere;

	const string WebName = "web01";

	public float maxDistance;
	public float actionTime;

	public float chargeTime;

	/// <summary>
	/// Hold point: enemyDistance tic units ahead of the ship, with the ship's x and y multiplied by
	/// factor.
	/// </summary>
	public float enemyDistance;
	public float factor;

	public int maxEnemyCount;
	public float maxCaptureTime;

	public float captureSmooth;

	public float throwTime;
	public float throwSpeed;
	public float throwDistance;

	private bool isSnapped = false;

	private LineRenderer trail;
	
	private Vector3 enemyPos;
	private Vector3 enemyVel;

	/// <summary>
	/// Entry in EnemiesPlaceholders whose Offset places this capture in the formation; set only
	/// when an enemy is captured.
	/// </summary>
	private EnemiesPlaceholders.TelekinesInfo telInfo;

	private GameObject sphereObj = null;

	public TargetCursor.PotentialEnemy CapturedEnemy { get; private set; }
	
	private bool isThrowing = false;

	private float timer = 0f;
	private bool isMaxCapture = false;

	private Vector3 offset;

	private Vector3 throwTarget;

	private Rigidbody enemyRigidbody;

	//Отчисления исключительно через некаст
	public override void InDamage(float damag, GameDamager enemy, Vector3 pos)
	{
	}
	
	public override void Ini()
	{
		base.Ini();

		targeting = false;

		DieOnTargetPos = false;

		if(trailPrefab != null)
		{
			GameObject trailObj = Instantiate(trailPrefab, root.transform.position, Quaternion.identity) as GameObject;
			
			if(trailObj != null)
			{
				trail = trailObj.GetComponent<LineRenderer>();
			}
		}

		// Subscribed here and removed in OnDestroy, which Die calls, so a game end can switch off
		// the trails of every capture.
		if(Player.triggerHandlerPublesher != null)
		{
			Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += OnPlayerDead;
		}

		UpdateTrail();
		
		if(TargetCursor.Enemy != null)
		{
			targetTransform = TargetCursor.Enemy.gObject.transform;

			// An enemy that fails the filter, for example one already held by another telekinesis,
			// is not captured: isSnapped stays false and Move kills the missile after chargeTime.
			if(PotentialEnemies.Contains(TargetCursor.Enemy))
			{
				CapturedEnemy = TargetCursor.Enemy;

				//Для врагов состоящих из коллайдеров
				GDATurel captured = null;

				if(CapturedEnemy.gObject != null)
					captured = CapturedEnemy.gObject as GDATurel;

				// A turret of a compound enemy is swapped for the first GameDamagerAsteroid under
				// its root, when that asteroid is itself a potential enemy, so the whole body is
				// captured.
				if(captured != null)
				{
					Transform enemyRoot = captured.transform.root;

					GameDamagerAsteroid[] asteroids = enemyRoot.GetComponentsInChildren<GameDamagerAsteroid>();
					
					if(asteroids.Length > 0)
					{
						GameDamagerAsteroid asteroid = asteroids[0];
						
						TargetCursor.PotentialEnemy enemy =
							PotentialEnemies.FirstOrDefault(potEnemy => potEnemy.gObject == asteroid);

						if(enemy != null)
						{
							CapturedEnemy = enemy;
						}
					}
				}

				//Для летающих 
				Rigidbody enemyRb =  CapturedEnemy.gObject.rigidbody;

				if(enemyRb != null)
				{
					enemyRigidbody = enemyRb;
				}

				// enemyPos starts at the enemy's current position, and DragEnemy then smooth-damps
				// it.
				enemyPos = EnemyTransform.position;				

				// Must come after CapturedEnemy is set, because Add reads it; registering also
				// recomputes every capture's offset.
				telInfo = EnemiesPlaceholders.Add(this);

				SwitchEnemyAi(false);
				
				SpawnSphere();
				
				isSnapped = true;

				// Count includes this entry. Reaching maxEnemyCount switches Move to the
				// maxCaptureTime branch.
				if(EnemiesPlaceholders.Count >= maxEnemyCount)
				{
					isMaxCapture = true;
				}
			}
		}
		else
		{
			// Without a cursor enemy, the trail points maxDistance tic units from the ship toward
			// the cursor.
			float distance = maxDistance * Tic.ticUnit;

			targetVector =  (Mapper.mapper.targetCursor.position - ShipPosition).normalized * distance + ShipPosition;
		}
	}

	private void SpawnSphere()
	{
		if(sphere != null)
		{
			sphereObj = Instantiate(sphere, EnemyTransform.position, Quaternion.identity) as GameObject;

			if(sphereObj != null)
			{
				sphereObj.transform.parent = EnemyTransform;
				sphereObj.transform.localPosition = Vector3.zero;

				// Without a capture, the sphere keeps its prefab scale and particles.
				if(CapturedEnemy == null)
					return;

				Collider enemyCollider = CapturedEnemy.gObject.GetComponent<Collider>();

				if(enemyCollider != null)
				{
					Vector3 boundsSize = enemyCollider.bounds.size;

					float maxSize = Mathf.Max(new float[3]{boundsSize.x, boundsSize.y, boundsSize.z});

					// The sphere is 2.5 times the largest collider extent: bounds of 4 x 2 x 1
					// give a scale of 10.
					sphereObj.transform.localScale = Vector3.one * maxSize * 2.5f; 

					ParticleEmitter particInSphere = sphereObj.GetComponent<ParticleEmitter>();

					if(particInSphere != null)
					{
						// maxSize / 13, clamped to 0.5..8: maxSize 26 gives particle size 2 and
						// minSize 1; four particles are emitted at once.
						particInSphere.maxSize = Mathf.Clamp(maxSize / 13, 0.5f, 8f);
						particInSphere.minSize = particInSphere.maxSize / 2;

						for(int i = 0; i < 4; i++)
						{
							particInSphere.Emit();
						}
					}
				}
			}
		}
	}
	
	private void SwitchEnemyAi(bool isActive)	
	{
		if(CapturedEnemy != null && CapturedEnemy.gObject != null)
		{
			// The Undead side keeps the enemy out of PotentialEnemies and makes the ram missiles
			// ignore its damage. Turrets of a compound enemy get the same side.
			CapturedEnemy.gObject.side = isActive ? GameDamager.ConflictSide.Enemy : GameDamager.ConflictSide.Undead;
			
			IIntellectual aiEnemy = CapturedEnemy.gObject as IIntellectual;

			if(aiEnemy != null)
			{
				aiEnemy.AiEnabled = isActive;
			}

			GameDamagerAsteroid complexEnemy = CapturedEnemy.gObject as GameDamagerAsteroid;

			if(complexEnemy != null && complexEnemy.Turrets != null)
			{
				foreach(GDATurel turret in complexEnemy.Turrets)
				{
					if(turret != null)
					{
						turret.side = isActive ? GameDamager.ConflictSide.Enemy : GameDamager.ConflictSide.Undead;
					}
				}
			}
		}
	}
	
	public override void Move()
	{
		base.Move();
		
		// The missile root follows the captured enemy, or sits at the origin when there is none.
		root.transform.position = EnemyTransform == null ? Vector3.zero : EnemyTransform.position;

		//Если бросает
		if(isThrowing)
		{
			// SetThrowing resets timer to 0, so the throw lasts throwTime; after that the missile
			// dies and kills the enemy.
			if(timer < throwTime)
			{
				timer += Time.deltaTime;

				ThrowingEnemy();
			}
			else
			{
				Die();
			}

			return;
		}

		UpdateTrail();
		
		// Each frame, entries whose enemy is gone are dropped and the offsets are laid out again.
		EnemiesPlaceholders.Refresh();

		// At the capture limit the missile keeps dragging until maxCaptureTime, then throws every
		// registered capture at once. The remaining checks in Move are skipped on this path.
		if(isMaxCapture)
		{
			if(timer < maxCaptureTime)
			{
				timer += Time.deltaTime;

				DragEnemy();
			}
			else
			{
				EnemiesPlaceholders.ThrowAll();
			}

			return;
		}

		//Если время существования закончилось
		if(timer < actionTime)

		{
			timer += Time.deltaTime;
		}
		else
		{
			// Delete removes this entry and its enemy from the shared lists, so the remaining
			// captures close ranks.
			SetThrowing();

			EnemiesPlaceholders.Delete(this);
		}
		
		//Если цель уже захвачена
		if(isSnapped)
		{
			//Если цель вдруг исчезла
			if(CapturedEnemy == null || CapturedEnemy.gObject == null)
			{
				Die();
			}
		}
		
		// An uncaptured missile lives only until timer passes chargeTime.
		if(!isSnapped && timer > chargeTime)
		{
			Die();
		}

		if(isSnapped)
		{
			DragEnemy();
		}

		//Если цель слишком близко к кораблю
		if(EnemyTransform != null)
		{
			// An enemy less than 0.05 tic ahead of the ship in z, or behind it, is killed along
			// with the missile.
			if(EnemyTransform.position.z - ShipPosition.z < Tic.UnitFromTic(0.05f))
			{
				Die();
			}
		}
	}

	private void SetThrowing()
	{
		isThrowing = true;

		if(trail != null)
		{
			Destroy(trail.gameObject);
		}

		if(enemyRigidbody != null)
		{
			// A velocity change toward a point throwDistance tic ahead of the ship, scaled by
			// throwSpeed: a 10-unit gap with throwSpeed 2 adds 20 units/s.
			Vector3 add = new Vector3(ShipPosition.x, ShipPosition.y, ShipPosition.z + Tic.UnitFromTic(throwDistance));
			add = add - enemyRigidbody.transform.position;
			add *= throwSpeed;

			enemyRigidbody.AddForce(add, ForceMode.VelocityChange);
		}

		timer = 0f;
	}

	private void DragEnemy()
	{
		offset = telInfo.Offset;
		
		// The formation offset is added to the hold point, so each capture gets its own slot.
		Vector3 targetPos = new Vector3(ShipPosition.x * factor, ShipPosition.y * factor, ShipPosition.z + Tic.UnitFromTic(enemyDistance)) + offset;
		
		enemyPos = Vector3.SmoothDamp(enemyPos, targetPos, ref enemyVel, captureSmooth);
		
		if(CapturedEnemy != null && CapturedEnemy.gObject != null)
		{
			GameDamagerActive activeEnemy = CapturedEnemy.gObject as GameDamagerActive;

			if(activeEnemy != null)
			{
				// Pulls an active enemy's own transform toward its root by up to 5 units per call.
				activeEnemy.transform.position = Vector3.MoveTowards(activeEnemy.transform.position,activeEnemy.root.transform.position, 5f);
			}
		}
		
		if(EnemyTransform != null)
		{
			EnemyTransform.position =  enemyPos;
		}		
	}

	private void ThrowingEnemy()
	{
		if(enemyRigidbody != null)
		{
			if(CapturedEnemy != null && CapturedEnemy.gObject != null)
			{
				// EnemyTransform is moved to where the thrown enemy is, and the enemy's local
				// position is reset, so the two stay together.
				EnemyTransform.position = CapturedEnemy.gObject.transform.position;
				CapturedEnemy.gObject.transform.localPosition = Vector3.zero;
			}
		}
	}

	private Transform EnemyTransform
	{
		// Flying enemies are moved by their root, compound asteroids by their scaler, and anything
		// else by its own transform; null when nothing is captured.
		get
		{
			if(CapturedEnemy == null || CapturedEnemy.gObject == null)
			{
				return null;
			}

			GDAFlying flyingEnemy = CapturedEnemy.gObject as GDAFlying;

			if(flyingEnemy != null)
			{
				return flyingEnemy.root.transform;
			}

			GameDamagerAsteroid complexAsteroid = CapturedEnemy.gObject as GameDamagerAsteroid;

			if(complexAsteroid != null)
			{
				return complexAsteroid.scaler.transform;
			}

			return CapturedEnemy.gObject.transform;
		}
	}

	private void UpdateTrail()
	{
		if(trail == null)
		{
			return;
		}
		
		// Point 0 is the ship. Point 1 is the held enemy once snapped, or targetVector before
		// that.
		trail.SetPosition(0, ShipPosition);
		
		if(isSnapped)
		{
			if(targetTransform != null)
			{
				trail.SetPosition(1, targetTransform.position);
			}
		}
		else
		{
			trail.SetPosition(1, targetVector);
		}
	}
	
	public void SwitchOffTrails()
	{
		if(trail != null)
		{
			Destroy(trail.gameObject);
		}
		
		if(sphereObj != null)
		{
			Destroy(sphereObj);
		}
	}
	
	public override void Die()
	{
		// Order matters: the entry is removed and the Enemy side and AI are restored before the
		// enemy takes damage equal to its own hp.
		SwitchOffTrails();

		if(CapturedEnemy != null)
		{
			EnemiesPlaceholders.Delete(this);
		}
		
		SwitchEnemyAi(true);

		// Called directly so the game-end handler is removed here in Die.
		OnDestroy();

		if(CapturedEnemy != null && CapturedEnemy.gObject != null)
		{
			//Умирает враг
			CapturedEnemy.gObject.InDamage(CapturedEnemy.gObject.hp, this, root.transform.position);
		}

		base.Die();
	}

	private void OnDestroy()
	{
		if(Player.triggerHandlerPublesher != null)
		{
			Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent -= OnPlayerDead;
		}
	}

	private void OnPlayerDead(object sender, Player.TriggerHandlerEventArgument eventArgs)
	{
		if(eventArgs.type == Player.TriggerHandlerEventArgument.EventType.GameEnd)
		{
			EnemiesPlaceholders.OffAll();
		}
	}
	
	private List<TargetCursor.PotentialEnemy> PotentialEnemies
	{
		get
		{
			// Excludes nulls, Undead enemies (which covers captured ones), missiles, loot,
			// anything in capturedEnemies, and objects named WebName.
			return TargetCursor.potentialEnemys.Where(enemy => enemy != null &&
					enemy.gObject != null &&
					enemy.gObject.side != GameDamager.ConflictSide.Undead &&
					enemy.gObject.cObj != GameDamager.ConflictObject.Missle &&
					enemy.gObject.cObj != GameDamager.ConflictObject.Loot &&
					EnemiesPlaceholders.capturedEnemies.Contains(enemy.gObject) == false &&
					enemy.gObject.name != WebName).ToList();
		}
	}
	
	public static class EnemiesPlaceholders
	{
		/// <summary>
		/// Shared by all telekinesis missiles, so an enemy can be held by only one of them.
		/// </summary>
		public static ICollection<GameDamager> capturedEnemies = new Collection<GameDamager>();
		
		private static List<TelekinesInfo> telekinesies = new List<TelekinesInfo>();
		
		/// <summary>
		/// Extra gap, in tic units, between neighbours in the formation.
		/// </summary>
		private static readonly float Delta = 0f;

		public static TelekinesInfo Add(GDAMissleTelekinesis telekines)
		{
			TelekinesInfo info = new TelekinesInfo(telekines);
			
			telekinesies.Add(info);
			
			Refresh();

			// telekines.CapturedEnemy must be non-null. Refresh runs before the enemy is added to
			// capturedEnemies.
			capturedEnemies.Add(telekines.CapturedEnemy.gObject);
			
			return info;
		}

		public static void OffAll()
		{
			foreach(TelekinesInfo info in telekinesies)
			{
				info.telekines.SwitchOffTrails();
			}
		}

		/// <summary>
		/// Only the list is cleared here; capturedEnemies keeps its entries until each thrown
		/// missile's Die calls Delete.
		/// </summary>
		public static void ThrowAll()
		{
			foreach(TelekinesInfo info in telekinesies)
			{
				if(info.telekines != null)
				{
					info.telekines.SetThrowing();
				}
			}

			//Hardreset
			telekinesies.Clear();
		}

		public static void Refresh()
		{
			// Entries whose missile or enemy is gone are dropped.
			telekinesies = telekinesies.Where(telekinesInfo => telekinesInfo != null && telekinesInfo.CapturedEnemy != null && telekinesInfo.CapturedEnemy.gObject != null).ToList();
			
			RearrangeOffsets();
		}
		
		public static int Count
		{
			get { return telekinesies.Count; }
		}
		
		public static void Delete(GDAMissleTelekinesis tel)
		{
			telekinesies.RemoveAll(telInfo => telInfo.telekines == tel);
			
			capturedEnemies.Remove(tel.CapturedEnemy.gObject);
			
			Refresh();
		}
		
		/// <summary>
		/// Offsets follow list order and each entry's largest collider extent, and z is half that
		/// size. Counts above five leave the previous offsets unchanged.
		/// </summary>
		private static void RearrangeOffsets()
		{
			TelekinesInfo[] entries = telekinesies.ToArray();
			
			float xSpread = 0f;
			float ySpread = 0f;

			switch(Count)
			{
				case 1:
					entries[0].Offset = new Vector3(0, 0, entries[0].MaxSize / 2f);

					break;

				// Sizes 2 and 4 give xSpread 3 plus half the Delta gap, so the pair sits at x -3
				// and 3.
				case 2:
					xSpread = (entries[0].MaxSize + entries[1].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;

					entries[0].Offset = new Vector3(-xSpread, 0, entries[0].MaxSize / 2f);
					entries[1].Offset = new Vector3(xSpread, 0, entries[1].MaxSize / 2f);
						
					break;

				case 3:
					xSpread = (entries[0].MaxSize + entries[1].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;
					float distance = entries[0].MaxSize + entries[2].MaxSize + Tic.UnitFromTic(Delta);
					// For example, xSpread 3 and distance 4 give ySpread 5, so the top pair sits at y =
					// 2.5 and the bottom one at y = -2.5.
					ySpread = Mathf.Sqrt(Mathf.Pow(xSpread, 2f) + Mathf.Pow(distance, 2f));
					
					entries[0].Offset = new Vector3(-xSpread, ySpread * 0.5f, entries[0].MaxSize / 2f);
					entries[1].Offset = new Vector3(xSpread, ySpread * 0.5f, entries[1].MaxSize / 2f);
					
					entries[2].Offset = new Vector3(0, -ySpread * 0.5f, entries[2].MaxSize / 2f);

					break;

				// Four captures form a diamond: top, right, bottom and left.
				case 4:
					xSpread = (entries[0].MaxSize + entries[1].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;
					ySpread = (entries[2].MaxSize + entries[3].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;
					
					entries[0].Offset = new Vector3(0, ySpread, entries[0].MaxSize / 2f);
					entries[1].Offset = new Vector3(xSpread, 0, entries[1].MaxSize / 2f);
					entries[2].Offset = new Vector3(0, -ySpread, entries[2].MaxSize / 2f);
					entries[3].Offset = new Vector3(-xSpread, 0, entries[3].MaxSize / 2f);

					break;
				
				// Five captures form a cross: entry 0 in the centre, with the others above, right,
				// below and left of it, spaced by their sizes.
				case 5:
					float x1 = (entries[0].MaxSize + entries[2].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;
					float x2 = (entries[0].MaxSize + entries[4].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;

					float y1 = (entries[0].MaxSize + entries[1].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;
					float y2 = (entries[0].MaxSize + entries[3].MaxSize + Tic.UnitFromTic(Delta)) * 0.5f;
					
					entries[0].Offset = new Vector3(0, 0, entries[0].MaxSize / 2f);
					entries[1].Offset = new Vector3(0, y1, entries[1].MaxSize / 2f);
					entries[2].Offset = new Vector3(x1, 0, entries[2].MaxSize / 2f);
					entries[3].Offset = new Vector3(0, -y2, entries[3].MaxSize / 2f);
					entries[4].Offset = new Vector3(-x2, 0, entries[4].MaxSize / 2f);
					
					break;
				
				default:
					break;
			}
		}
		
		public class TelekinesInfo
		{			
			public GDAMissleTelekinesis telekines;
			
			public TelekinesInfo(GDAMissleTelekinesis telekines)
			{
				this.telekines = telekines;
			}			

			public TargetCursor.PotentialEnemy CapturedEnemy
			{
				get 
				{
					if(telekines != null)
					{
						return telekines.CapturedEnemy;
					}

					return null;
				}
			}

			public Vector3 Offset { get; set; }

			/// <summary>
			/// 0 when there is no collider or no enemy, so that entry adds no spacing.
			/// </summary>
			public float MaxSize
			{
				get
				{
					if(telekines != null && telekines.CapturedEnemy != null && telekines.CapturedEnemy.gObject != null)
					{
						Collider enemyCollider =  telekines.CapturedEnemy.gObject.GetComponent<Collider>();
						
						if(enemyCollider != null)
						{
							float x = enemyCollider.bounds.size.x;
							float y = enemyCollider.bounds.size.y;
							
							float z = enemyCollider.bounds.size.z;
							
							return Mathf.Max(new float[3] { x, y, z });
						}
					}

					return 0f;
				}
			}
		}
	}
}
