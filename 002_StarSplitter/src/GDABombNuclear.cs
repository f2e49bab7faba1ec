/*
 * Implements a nuclear bomb that flies toward its target and detonates after time seconds. On
 * detonation it kills each non-loot, non-Undead enemy within distance tics of the ship by dealing
 * damage equal to its hp, and spawns the blast. It also shows a white plane under the ship's
 * parent that fades out from maxAlpha before the bomb is removed.
 */
using UnityEngine;
using System.Linq;

public sealed class GDABombNuclear : GDABomb {

	public GameObject whitePlane;
	public float maxAlpha = 0.8f;
	public float flashTime = 0.1f;
	public float distance = 1f;
	public float time = 3f;
	
	private Vector3 vel;
	private float timer;
	
	private bool isBlow;
	
	private exSprite sprite;
	private GameObject plane;
	
	public override void Ini ()
	{
		// Adding one frame's delta makes timer positive, which is what lets Update start counting.
		timer+=Time.deltaTime;
		
		base.Ini ();
	}

	public override void Update ()
	{
		if (!GameGlodal.Pause && timer>0) {
			timer+=Time.deltaTime;
		}
		
		base.Update ();
	}

	public override void Move() {
			
		// After detonation the bomb stops moving while the flash plays.
		if (isBlow) {
			return;
		}
		
		base.Move();
		
		root.transform.position = Vector3.SmoothDamp(root.transform.position,targetVector,ref vel,0.1f,colSpeed);
		
		if (timer>=time) {
			Die();
		}
	}
	
	public override void Die() {
		isBlow = true;
		
		if (bomb!=null)
			bomb.SetActiveRecursively(false);
		
		// Range is measured from the ship, not from the bomb.
		var enemys = TargetCursor.potentialEnemys.Where(enemy=>
			enemy.gObject!=null && 
			enemy.gObject.cObj!= GameDamager.ConflictObject.Loot && 
			enemy.gObject.side != GameDamager.ConflictSide.Undead &&
			Vector3.Distance(enemy.gObject.transform.position, ShipPosition) <= distance * Tic.ticUnit).ToList();
		
		foreach (var enemy in enemys) {			
			enemy.gObject.InDamage(enemy.gObject.hp, this, transform.position);
		}	
		
		Blow();
			
		if (whitePlane!=null) {
			plane = Instantiate(whitePlane,Vector3.zero,Quaternion.identity) as GameObject;
			if (plane!=null) {	
				plane.transform.parent = Mapper.mapper.curShip.transform.parent;
				plane.transform.localPosition = Vector3.zero;
				
				sprite = plane.GetComponent<exSprite>();
				if (sprite!=null) {
					OnBlow();
				}
				else {
					// Without an exSprite on the plane, the flash is skipped and the bomb is
					// removed at once.
					Destroy(plane);
					base.Die();
				}
			}
		}
	}
	
	void UpdateColor(float value) {
		if (sprite!=null) {
			var c = sprite.color;
			c.a  = value;
			sprite.color = c;
			sprite.Commit();
		}
	}
	
	void OnBlow() {
		if (sprite!=null) {
			// The flash lasts blowTime*flashTime seconds, for example 2 * 0.1 = 0.2 s, with alpha
			// falling linearly to zero. AfterBlow then removes the plane and the bomb.
			iTween.ValueTo(gameObject,iTween.Hash("from",maxAlpha,"to",0.0f,"time",blowTime*flashTime,"easetype",iTween.EaseType.linear,"onupdate","UpdateColor","oncomplete","AfterBlow"));
		}
		else{
			Destroy(plane);
			base.Die();
		}
	}		
	
	void AfterBlow() {
		if (plane!=null)
			Destroy(plane);
		
		base.Die();
	}
}
