/*
 * A rocket that smooth-damps toward targetPosition, capped at colSpeed. Both the random velocity
 * jitter and the smooth time scale with the remaining distance: at 200 units with amplitude 1,
 * each axis gets up to ±1 per Move.
 */
using UnityEngine;

public class GDAMissleRocket : GDAMissle
{
	//Разброс при движении к цели
	public float amplitude;
	
	private Vector3 rand;
	
	public float smooth;
	
	private Vector3 vel;
	
	public override void Move()
	{
		base.Move();
		
		float jitter=amplitude*Vector3.Distance(transform.position,targetPosition)/200f;
		
		rand=new Vector3(Random.Range(-jitter,jitter),Random.Range(-jitter,jitter),Random.Range(-jitter,jitter));
		
		vel+=rand;
		
		transform.position=Vector3.SmoothDamp(transform.position, targetPosition, ref vel, smooth*Vector3.Distance(transform.position,targetPosition)/200f, colSpeed);
	
	}	
	
	public override void Die()
	{
		base.Die();
	}
}
