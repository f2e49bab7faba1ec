/*
 * A ram missile that grows from startScale to endScale while moving out from emitDistance to
 * distance ahead of the ship. It holds there for actionTime, then shrinks and dies. Ini starts the
 * growth tween, whose IncreseScale steps set relativeDist and the scale, and AfterScale sets
 * isHang when the tween ends. Move keeps the ram at its spawn x,y and at the ship's z plus
 * relativeDist, and starts the shrink tween once timer passes actionTime. Damage to or from
 * Undead-side damagers is ignored.
 */
using UnityEngine;

public sealed class GDAMissleRam : GDAMissle
{
	public Vector3 startScale;
	public Vector3 endScale;
	
	public float animationTime = 1f;
	public float dieTime = 0.8f;
	
	public float distance = 0.5f;
	public float actionTime = 2f;
	
	public float emitDistance = 0.07f;
	
	private Vector3 vel;
	private Vector3 initPos;
	
	private bool isHang = false;
	private bool isDisapper = false;
	
	private float timer = 0f;
	private float relativeDist = 0f;
	
	private Vector3 currentScale;
	
	private float scaleTimer = 0f;
	/// <summary>
	/// Minimum frame time, in seconds, between scale updates in both tween callbacks.
	/// </summary>
	private float delta = 0.02f;
	
	public override void Ini()
	{
		base.Ini();
		
		// x and y stay fixed at the ship position taken here; only z follows the ship in Move.
		initPos = ShipPosition;
		
		transform.localScale = startScale;
		transform.position = new Vector3(transform.position.x, transform.position.y,
			transform.position.z + emitDistance * Tic.ticUnit);
		
		DieOnTargetPos = false;
		destroyIfBehindShip = false;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", animationTime, "onupdate", "IncreseScale",
			"oncomplete", "AfterScale", "easetype", iTween.EaseType.linear));
	}
	
	private void AfterScale()
	{
		isHang = true;
	}
	
	private void IncreseScale(float value)
	{ 
		// The distance from the ship updates on every tween step, but the scale is applied at most
		// once per delta seconds of frame time, and always at the tween's last step.
		relativeDist = Mathf.Lerp(emitDistance, distance, value) * Tic.ticUnit;

		if(scaleTimer < delta && value < 1f)
		{
			scaleTimer += Time.deltaTime;
			
			return;
		}
		
		scaleTimer = 0;

		currentScale = Vector3.Lerp(startScale, endScale, value);
		transform.localScale = currentScale;
	}
	
	private void DecresaseScale(float value)
	{
		// There is no value < 1 check here, so the last tween step can be skipped like any other.
		// The scale goes to root, not to this transform.
		if(scaleTimer < delta)
		{
			scaleTimer += Time.deltaTime;
			
			return;
		}
		
		scaleTimer = 0;
		
		currentScale = Vector3.Lerp(endScale, startScale, value);
		root.transform.localScale = currentScale;
	}
	
	public override void Move()
	{
		base.Move();
		
		root.transform.position = new Vector3(initPos.x, initPos.y,
			ShipPosition.z + relativeDist);
		
		// Once the shrink tween has started, Move only keeps the position; Die then comes from the
		// tween's oncomplete, and isDisapper stops a second tween from starting.
		if(isDisapper == true)
		{
			return;
		}
		
		if(isHang == true)
		{
			if(timer < actionTime)
			{
				root.transform.position = new Vector3(initPos.x, initPos.y,
					ShipPosition.z + relativeDist);
			}
			else
			{
				iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", dieTime, "onupdate", "DecresaseScale",
																			"easetype", iTween.EaseType.linear,
																			"oncomplete", "Die"));
				
				isDisapper = true;
			}
			
			// timer stands still while the game is paused, so the hang lasts actionTime of
			// unpaused time.
			if(GameGlodal.Pause == false)
				timer += Time.deltaTime;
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
			base.OutDamage(enemy, pos);
		}
	}
	
	public override void Die()
	{
		base.Die();
		
		moveActive = false;
	}
}
