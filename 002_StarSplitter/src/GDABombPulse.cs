/*
 * Implements a bomb that eases toward its target and explodes through Blow once time seconds have
 * passed since Ini. Its timer pauses with the game.
 */
using UnityEngine;

public sealed class GDABombPulse : GDABomb {	
	
	Vector3 vel;
	public float time;
	
	bool isStartTimer;
	float timer;
	
	public override void Ini ()
	{
		base.Ini ();
		isStartTimer = true;
	}

	public override void Update() {
		if (!GameGlodal.Pause && isStartTimer)
			timer+=Time.deltaTime;
		
		base.Update();
	}
	
    public override void Move() {
		base.Move();
		
		root.transform.position = Vector3.SmoothDamp(root.transform.position,targetVector,ref vel,0.1f,colSpeed);
		
		if (timer>=time) {
			Die();
		}
	}
	
	public override void Die() {		
		Blow();
		base.Die();
	}
}
