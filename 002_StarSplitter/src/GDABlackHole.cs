/*
 * Implements a black-hole missile that moves through three phases: flying, active and
 * disappearing. It activates once it is more than distance tics from the ship. While active it
 * keeps its activation x,y and a fixed z offset from the ship, and grows its sprite. For
 * actionTime seconds it collects nearby enemies, disables their AI, pulls them in and shrinks
 * Undead ones by proximity. It then shrinks away over scaleTime and dies, which restores AI. The
 * timer field is reused by the active and disappearing phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public sealed class GDABlackHole : GDAMissle {
	
	public GameObject spriteObj;
	public Vector3 startScale;
	public Vector3 endScale;
	public float actionTime;
	public float distance;
	public float scaleTime;
	public float attractRadius;
	public float attractSpeed;
	public float swampTime = 1f;
	
	public TwirlHole hole;
	
	const string WebName = "web01";
	
	private Vector3 moveVelocity;
	private bool isActivated;
	private Vector3 initPos;
	private float distToShip;
	private bool isDisappear;
	
	private float timer;
	
	Vector3 undeadScale = Vector3.one * 0.2f;
	List<EnemyInfo> undeadEnemies = new List<EnemyInfo>();
	
	List<TargetCursor.PotentialEnemy> enemies = new List<TargetCursor.PotentialEnemy>();
	
	public override void Ini ()
	{
		base.Ini ();
		hole.Ini();
		
		if (spriteObj!=null)
			spriteObj.transform.localScale = startScale;
		
		// Player shots aim along the emitter-to-cursor direction, with the length set to the
		// ship-to-cursor distance plus 4 tics so they pass beyond the cursor. Droid shots keep
		// their direction and lengthen the given targetVector by 4 tics.
		switch (owner) {
		case WeaponOwner.Player:
		{
			float aimLength = (Mapper.mapper.targetCursor.position - ShipPosition).magnitude + Tic.UnitFromTic(4f);
			targetVector = emiter.position + (Mapper.mapper.targetCursor.position-emiter.position).normalized*aimLength;	
			break;
		}
		case WeaponOwner.Droid:
		{
			var aimLength = targetVector.magnitude;
			targetVector = targetVector.normalized*(aimLength+Tic.UnitFromTic(4f));
			break;
		}
		}
		
		DieOnTargetPos = false;
		targeting = false;
	}	
	
	/// <summary>
	/// Empty override, so incoming damage has no effect on the hole.
	/// </summary>
	public override void InDamage (float damag, GameDamager enemy, Vector3 pos)
	{
		
	}
	
	public override void OutDamage (GameDamager enemy, Vector3 pos)
	{
		
		// After activation every damager the hole touches is slowed. If it matches a recorded
		// Undead enemy, ScaleUndeads stops rescaling that enemy.
		if (isActivated) {
			
			EnemyInfo enemyInfo = null;
			
			// A linker part is matched through its root damager, because the recorded entries hold
			// root objects.
			var enemyLinker = enemy as GameDamagerLinker;
			if (enemyLinker!=null)
				enemyInfo = undeadEnemies.Find(enemyInf=>enemyInf.Enemy.gObject == enemyLinker.rootDamager);
			else
				enemyInfo = undeadEnemies.Find(enemyInf=>enemyInf.Enemy.gObject == enemy);
			
			if (enemyInfo!=null)
				enemyInfo.DontScale = true;
			
			enemy.Swamp(swampTime, this);
		}
	}
	
	public override void Move() {
		
		base.Move();
		
		// ActionMove reset timer to 0 before setting this flag, so the sprite shrinks from
		// endScale to zero over scaleTime before Die runs.
		if (isDisappear) {
			root.transform.position = new Vector3(initPos.x,initPos.y,distToShip+ShipPosition.z);
			ScaleSprite(endScale,Vector3.zero,scaleTime);
			
			if (timer<scaleTime)
				timer+=Time.deltaTime;
			else
				Die ();
			return;
		}
		else
		if (isActivated) {			
			// Pinning z to the stored offset from the ship keeps the hole at the same distance
			// ahead as the ship moves.
			root.transform.position = new Vector3(initPos.x,initPos.y,distToShip+ShipPosition.z);
			ActionMove();
			return;
		}
		else
		if (!isActivated && Vector3.Distance(root.transform.position,ShipPosition) > Tic.UnitFromTic(distance)) {
			// Runs once. Enemies already overlapping the hole are slowed, and the Undead ones among
			// them are recorded with their current scale and position.
			isActivated = true;			
			
			foreach (var enemy in TargetCursor.potentialEnemys) {
				
				if (collider!=null && enemy.gObject!=null &&  enemy.gObject.collider!=null) {
					if (collider.bounds.Intersects(enemy.gObject.collider.bounds)) {
						enemy.gObject.Swamp(swampTime, this);
						
						if (enemy.gObject.side == GameDamager.ConflictSide.Undead) {
							undeadEnemies.Add(new EnemyInfo(enemy));
						}
					}
				}
			}
			
			// These values are stored after the overlap pass and fix the hole's position for the
			// later phases.
			initPos = root.transform.position;
			distToShip = root.transform.position.z - ShipPosition.z;
		}	
		
		// Only the flying phase reaches this line: it eases toward targetVector with 0.1 s
		// smoothing, capped at colSpeed.
		root.transform.position = Vector3.SmoothDamp(root.transform.position,targetVector,ref moveVelocity,0.1f,colSpeed);
	}

	/// <summary>
	/// Selects enemies within attractRadius tics of the hole. Loot, turrets, linker parts and
	/// environment or sideless objects are left out. The distance is checked again on each read.
	/// </summary>
	IEnumerable<TargetCursor.PotentialEnemy> PotentialEnemies {get{		
		
		return TargetCursor.potentialEnemys.Where(enemy=>
												  enemy!=null &&
												  enemy.gObject!=null &&
												  enemy.gObject.cObj!= GameDamager.ConflictObject.Loot &&
												  !(enemy.gObject is GDATurel) &&
												  enemy.gObject.side!= GameDamager.ConflictSide.Envarement &&
												  enemy.gObject.side != GameDamager.ConflictSide.Non &&
												  !(enemy.gObject is GameDamagerLinker) &&
												  Vector3.Distance(enemy.gObject.transform.position, root.transform.position) < Tic.UnitFromTic(attractRadius)).ToList();

	}}
	
	/// <summary>
	/// Restores AI on each collected enemy and slows any web01 object again before base cleanup.
	/// </summary>
	public override void Die ()
	{
		moveActive = false;
				
		foreach (var enemy in enemies) {
			if (enemy==null || enemy.gObject==null) continue;
			
			var intell = enemy.gObject as IIntellectual;
			if (intell!=null) {
				intell.AiEnabled = true;
			}
			
			if (enemy.gObject.name == WebName) {
				enemy.gObject.Swamp(swampTime, this);
			}
		}
		
		base.Die ();
	}
	
	#region Действующие условия Метода
	
	/// <summary>
	/// With scaleTime 1 and actionTime 5, the sprite grows during the first second and enemies are
	/// pulled for five seconds. Then the death sound plays and the timer restarts for the disappear
	/// phase.
	/// </summary>
	void ActionMove() {
		if (timer<scaleTime) {
			ScaleSprite(startScale,endScale,scaleTime);			
		}
		
		if (timer<actionTime) {
			UpdateEnemies ();
			
			Attract();
			
			ScaleUndeads();
		}
		else {
			SoundKeeper.soundKeeper.PlaySound(soundOnDeath, transform, 1f);
			isDisappear = true;
			timer = 0;
		}
		
		timer+=Time.deltaTime;
	}	
	
	/// <summary>
	/// Each in-range enemy is added once to enemies. An Undead enemy is also added once to
	/// undeadEnemies, with its scale and position at that moment. An object named web01 is
	/// destroyed on contact.
	/// </summary>
	void UpdateEnemies() {
		foreach (var enemy in PotentialEnemies) {
			
			if (!enemies.Contains(enemy))
				enemies.Add(enemy);
			
			if (enemy.gObject.side == GameDamager.ConflictSide.Undead 
				&& !undeadEnemies.Any(enemyInfo=> enemyInfo.Enemy == enemy))
				
				undeadEnemies.Add(new EnemyInfo(enemy));
			
			if (enemy.gObject.name == WebName) {
				enemy.gObject.Die();
			}
		}			
	}
	
	void ScaleSprite(Vector3 from, Vector3 to, float time) {
		if (spriteObj!=null) {
			// t is timer divided by time, clamped to 0..1. For example, timer 0.25 with time 1
			// puts the scale a quarter of the way from 'from' to 'to'.
			float t = Mathf.InverseLerp(0,time,timer);
			
			if (spriteObj!=null)
				spriteObj.transform.localScale = Vector3.Lerp (from,to,t);
		}
	}
	
	/// <summary>
	/// Every collected enemy has its AI switched off and moves attractSpeed units per second toward
	/// the hole.
	/// </summary>
	void Attract() {
		foreach (var enemy in enemies) {
			
			if (enemy==null || enemy.gObject==null) continue;
			
			var intell = enemy.gObject as IIntellectual;
			if (intell!=null) {
				if (intell.AiEnabled)
					intell.AiEnabled = false;
			}
			
			var asteroid = enemy.gObject as GameDamagerAsteroid;
			if (asteroid!=null) {
				// The asteroid's scaler parent moves toward the hole and the body follows toward
				// the scaler, so both parts converge.
				asteroid.scaler.transform.position 
				= Vector3.MoveTowards(asteroid.scaler.transform.position,root.transform.position,attractSpeed*Time.deltaTime);
				
				asteroid.transform.position 
				= Vector3.MoveTowards(asteroid.transform.position,asteroid.scaler.transform.position,attractSpeed*Time.deltaTime);
			}
			else {
				
				var flyingObj =  enemy.gObject as GDAFlying;
				if (flyingObj!=null) {
					// Flying and other enemies move attractSpeed per second, as asteroids do.
					flyingObj.root.transform.position 
						= Vector3.MoveTowards(flyingObj.root.transform.position,root.transform.position,attractSpeed*Time.deltaTime);
					
					flyingObj.transform.position 
						= Vector3.MoveTowards(flyingObj.transform.position,flyingObj.root.transform.position,attractSpeed*Time.deltaTime);
				}
				else
					enemy.gObject.transform.position 
						= Vector3.MoveTowards(enemy.gObject.transform.position,root.transform.position,attractSpeed*Time.deltaTime);
				
				
			}
		}
	}
	
	/// <summary>
	/// Switches off each Undead enemy's own Scaler and scales it by distance. t is the current
	/// distance to the hole divided by the distance when recorded. An enemy halfway to the hole
	/// therefore ends up midway between 0.2 and its initial scale.
	/// </summary>
	void ScaleUndeads() {
		foreach (var enemy in undeadEnemies) {
			if (enemy.Scaler!=null && !enemy.DontScale) {
				enemy.Scaler.enable = false;
				
				float t = Mathf.InverseLerp(0, Vector3.Distance(root.transform.position,enemy.InitPosition),
											Vector3.Distance(root.transform.position, enemy.Enemy.gObject.transform.position));
				
				enemy.Scaler.obj.transform.localScale = Vector3.Lerp(undeadScale, enemy.InitScale,t);
			}
		}
	}
	
	#endregion
	
	#region Вспомогательные классы
	
	/// <summary>
	/// Snapshot of an enemy's scale and position when it was first recorded; OutDamage sets
	/// DontScale.
	/// </summary>
	class EnemyInfo {
		Vector3 initScale;
		Vector3 initPos;				
		TargetCursor.PotentialEnemy enemy;
		
		public EnemyInfo(TargetCursor.PotentialEnemy enemy) {
			initScale = enemy.gObject.transform.localScale;
			initPos = enemy.gObject.transform.position;
			
			this.enemy = enemy;
			DontScale = false;
		}
		
		public Vector3 InitScale {get{return initScale;}}		
		public Vector3 InitPosition {get{return initPos;}}		
		public TargetCursor.PotentialEnemy Enemy {get{return enemy;}}
		public bool DontScale {get;set;}
		
		/// <summary>
		/// Asteroids and tunnels use their scaler object. Other enemies use a Scaler on their
		/// parent, or get none.
		/// </summary>
		public Scaler Scaler {get{
			
			if (enemy==null || enemy.gObject==null) return null;
			
			var asteroid = enemy.gObject as GameDamagerAsteroid;
			if (asteroid!=null)
				return asteroid.scaler.GetComponent<Scaler>();
			
			var tunel = enemy.gObject as GameDamagerAsteroidTunel;
			if (tunel!=null)
				return tunel.scaler.GetComponent<Scaler>();
			
			if (enemy.gObject.transform.parent!=null)
				return enemy.gObject.transform.parent.GetComponent<Scaler>();
			
			return null;
		}}
	}
	
	#endregion
}
