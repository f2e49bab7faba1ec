/*
 * Drives a flying enemy each frame. Move picks one of three behaviours from the distance to the
 * player's ship and from whether an active stealth droid hides the ship. Each behaviour sets the
 * target point dir and the speed cap mSpeed, and the body is then eased toward dir and turned to
 * face -Z. In attack range it also fires a missile from each shooter on the countDown timer, but
 * only while its renderer is seen by a camera. Death and swarm clearing both drop loot before the
 * base handling runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GDAFlying:GameDamagerActive,IIntellectual
{
	/// <summary>
	/// Both ranges are in tick units and are multiplied by Tic.ticUnit in Move.
	/// </summary>
	public float seeDistanse, attackDistanse;
	public float seeMoveSpeed, attackMoveSpeed;

	//проекты и место из которых вылетают снаряды
	[System.Serializable]
	public class Shuter {
		public Transform weaponIniter;
		public GameObject misslePrefab;
	}
	public List<Shuter> shuters;

	//снаряды
	public float shotDamag;//урон
	public float countDown;//интервал между выстрелами
	//точность(попадание и разброс)
	public float chansToHit;
	public float accuracy;

	//лут
	public float lootChance;//вероятность
	public float lootWeight;//вес
	
	protected float cSpeed;
	protected Vector3 dir, vel,vel2;
	protected float mSpeed;

	/// <summary>
	/// Game time of the last shot; the next shot is allowed once GameTime reaches timer +
	/// countDown.
	/// </summary>
	float timer;
	/// <summary>
	/// Kept by Unity's OnBecameVisible/OnBecameInvisible callbacks, so shooting only happens while
	/// some camera renders this object.
	/// </summary>
	bool visible;
	private Vector3 rotationVel = Vector3.zero;
	private const float LookSmooth = 3f;

	/// <summary>
	/// Setting timer to GameTime - countDown makes the first shot available at once: with countDown
	/// 2 and Ini at time 10, timer is 8 and Shuting fires at time 10.
	/// </summary>
	public override void Ini ()
	{
		//поворачиваем в сторону к центру монастыря
		root.transform.LookAt (Vector3.zero);

		//задание таймера атаки
		timer = GameGlodal.GameTime - countDown;

		// Through the setter this also turns on moveActive and resets dir to the ship position, so
		// smoothing starts from there.
		AiEnabled = true;
		//звук врага
		if (name == "Deamon_NPC") {
			SoundKeeper.soundKeeper.PlayMusic("Kakodemon_theme", 0.3f, 3);
		} else {
			return;
		}
	}

	void OnBecameVisible(){
		visible = true;
	}

	void OnBecameInvisible(){
		visible = false;
	}

	protected Vector3 ShipPosition{
		get{
			if(Mapper.mapper != null && Mapper.mapper.curShip != null){
				return Mapper.mapper.curShip.transform.position;
			}
			
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Eases each Euler angle toward facing Vector3.back with a 3 second smooth time, keeping a
	/// separate smoothing velocity per axis in rotationVel.
	/// </summary>
	void LookForward() {
		Quaternion targetRotation = Quaternion.LookRotation(Vector3.back, Vector3.up);
		float eulerX = Mathf.SmoothDampAngle(root.transform.eulerAngles.x, targetRotation.eulerAngles.x, ref rotationVel.x, LookSmooth);
		float eulerY = Mathf.SmoothDampAngle(root.transform.eulerAngles.y, targetRotation.eulerAngles.y, ref rotationVel.y, LookSmooth);
		float eulerZ = Mathf.SmoothDampAngle(root.transform.eulerAngles.z, targetRotation.eulerAngles.z, ref rotationVel.z, LookSmooth);
		root.transform.eulerAngles = new Vector3(eulerX, eulerY, eulerZ);
	}
	
	public override void Move ()
	{
		float distToShip = Vector3.Distance (transform.position, ShipPosition);
		// cSpeed is recomputed every frame from the current zoom and speed, so every behaviour's
		// speed cap scales with it.
		float zRatio = 1-Zoomer.zoom / speedMove;
		cSpeed = zRatio * Zoomer.speed * Tic.SecUnit;
		
		//ближний бой и атака
		if (distToShip <= attackDistanse * Tic.ticUnit && IsShipVisible) {
			OnAtackMove ();
			//стреляем
			if(visible){
				Shuting ();
			}
		}
		//дальний заметил игрока
		else if (distToShip <= seeDistanse * Tic.ticUnit && IsShipVisible) {
			OnSeeMove();
			//звук при обнаружении
			if(iScream == true){
				SoundKeeper.soundKeeper.PlaySound (soundOnSight, transform, 1);
				iScream = false;
			}
		}
		//летим к кораблю
		else {
			OnStartMove ();
		}

		// The body never jumps to dir; it is damped toward it over a 1 second smooth time, capped
		// at mSpeed.
		root.transform.position = Vector3.SmoothDamp (root.transform.position, dir, ref vel, 1, mSpeed);

		LookForward();
	}

	/// <summary>
	/// Returns true when the mapper or player is missing. Otherwise it returns false as soon as any
	/// active Stealth droid is found among the loot system's droids or the player's hangar droids.
	/// </summary>
	protected bool IsShipVisible{
		get{
			//проверка наличия скриптов
			if(Mapper.mapper == null || Mapper.mapper.player == null) {
				return true;
			}

			Player player = Mapper.mapper.player;

			//находит все активные дроны со скиллом стелса
			var stealthDroids = Mapper.mapper.lootSystem.droids
				.Concat(player.angar.inventory.droids);
			foreach (var droid in stealthDroids)
			{
				if (droid != null && droid.gameActive)
					if (droid.droidType == StarSplitter.DroidType.Stealth)
						return false;
			}

			return true;
		}
	}

	public virtual void OnStartMove ()
	{
		// With no ship in range, the target slides straight along -Z by cSpeed from the current
		// position.
		dir = root.transform.position + Vector3.back * cSpeed;
		mSpeed = cSpeed;
	}

	public virtual void OnSeeMove ()
	{
		// dir itself is damped toward the ship, so the chase target trails the ship instead of
		// snapping onto it.
		dir = Vector3.SmoothDamp (dir, ShipPosition, ref vel2, 1);
		mSpeed = cSpeed * seeMoveSpeed;
		if(audio != null && audio.enabled && !audio.isPlaying){
			audio.Play ();
		}
	}

	public virtual void OnAtackMove ()
	{
		// Aims at the current position plus the current velocity, so the enemy keeps drifting
		// along its present motion while attacking.
		dir = Vector3.SmoothDamp (dir, root.transform.position+vel, ref vel2, 1);
		mSpeed = cSpeed * attackMoveSpeed;
	}

	public virtual void Shuting ()
	{
		if (GameGlodal.GameTime >= timer + countDown) {
			timer = GameGlodal.GameTime;
			Shut();
		}
	}

	public virtual void Shut ()
	{
		// One roll is shared by all shooters of a volley, so they all hit or all miss together.
		float hitRoll = Random.Range (0f,100f);



		foreach(var shooter in shuters) {
			GameObject missleObj = Instantiate(shooter.misslePrefab, shooter.weaponIniter.position, Quaternion.identity) as GameObject;

			if(missleObj == null) {
				continue;
			}
			GDAMissle missle = missleObj.GetComponent<GDAMissle>();
			if(missle != null) {
				if(hitRoll <= chansToHit) {
					//попали
					if(Mapper.mapper != null && Mapper.mapper.curShip != null)
						missle.targetTransform = Mapper.mapper.curShip.transform;
					else
						missle.targetVector = ShipPosition;
				} else {
					//не попали
					float dist = Vector3.Distance(shooter.weaponIniter.position, ShipPosition);
					// accuracy is a percentage: 0 gives a spread equal to the distance to the ship
					// and 100 gives none, so with a distance of 40 and an accuracy of 50 each axis
					// is offset by up to ±20.
					float spread = Mathf.Lerp(dist, 0, accuracy / 100);
					float randomX = Random.Range(-spread, spread);
					float randomY = Random.Range(-spread, spread);
					float randomZ = Random.Range(-spread, spread);
					missle.targetVector = new Vector3(randomX,randomY,randomZ) + ShipPosition;
				}
				
				missle.emiter = shooter.weaponIniter;
				// The shot damage is split across the shooters: a shotDamag of 30 with 3 shooters
				// gives each missile 10.
				missle.colisionDamag = shotDamag / shuters.Count;
				missle.owner = GDAMissle.WeaponOwner.Enemy;
				
				missle.Ini();
			}
			else {
				// A prefab without a GDAMissle component is removed right after spawning.
				Destroy(missleObj);
			}
		}
	}

	/// <summary>
	/// смерть с дропом
	/// </summary>
	public override void Die()
	{
		SpawnLoot ();
		base.Die();
	}

	/// <summary>
	/// выброс лута в мир
	/// </summary>
	protected void SpawnLoot()
	{
		// A zero chance skips the loot system call entirely.
		if(lootChance == 0) {
			return;
		}
		
		if(Mapper.mapper == null || Mapper.mapper.lootSystem == null) {
			return;
		}
		
		Mapper.mapper.lootSystem.Looting(lootChance, lootWeight, transform.position);
	}

	//дроп при вырезании скопления
	protected override void AfterSwamp()
	{
		SpawnLoot();
		base.AfterSwamp ();
	}

	public virtual bool AiEnabled {
		get {
			return aiEnabled;
		}
		set {
			aiEnabled = value;
			moveActive = aiEnabled;
			//обнуление векторов
			if(aiEnabled) {
				vel2 = Vector3.zero;
				dir = ShipPosition;
			}
		}
	}

	protected bool aiEnabled;

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(dir, 10);

	}
}
