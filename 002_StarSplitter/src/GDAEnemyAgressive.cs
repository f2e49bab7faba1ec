using UnityEngine;

/// <summary>
/// Approaches, then runs a loop: dive along a curved path past the ship, firing, then curve back
/// out to a start point until attackTime passes.
/// </summary>
public sealed class GDAEnemyAgressive : GDAFlying
{

	#region Fields

	/* private */

	/// <summary>The attack timer</summary>
	private float attackTimer;
	/// <summary>The is on start point</summary>
	private bool isOnStartPoint;
	/// <summary>The is on end point</summary>
	private bool isOnEndPoint;
	/// <summary>The is moving to ship</summary>
	private bool isMovingToShip;
	/// <summary>The is paused</summary>
	private bool isPaused;
	/// <summary>The rotation velocity</summary>
	private Vector3 rotationVelocity = Vector3.zero;
	/// <summary>The z offset</summary>
	private float zOffset = -0.18f;
	/// <summary>The start point</summary>
	private Vector3 StartPoint = Vector3.zero;
	/// <summary>The end point</summary>
	private Vector3 EndPoint = Vector3.zero;
	/// <summary>The path</summary>
	private Vector3[] path;
	/// <summary>The fast smooth</summary>
	private const float FastSmooth = 0.2f;
	/// <summary>The delta x</summary>
	private float deltaX = 0.15f;
	#endregion

	#region Parameters

	/* public */

	/// <summary>The attack time</summary>
	public float attackTime = 100f;
	/// <summary>The move to ship time</summary>
	public float moveToShipTime = 2f;
	/// <summary>The move from ship time</summary>
	public float moveFromShipTime = 2f;
	/// <summary>The rotate smooth</summary>
	public float RotateSmooth = 1.5f;
	/// <summary>The x offset</summary>
	public float xOffset = 300f;

	/* const */

	/// <summary>The y range</summary>
	private const float yRange = 0.45f;

	#endregion

	#region Methods

	/// <summary>Inis this instance.</summary>
	public override void Ini()
    {
		iScream = true;
        base.Ini();
        // Faces the ship from the start so the first SmoothLook has little to turn.
        root.transform.LookAt(ShipPosition);
    }

	/// <summary>Moves to ship.</summary>
	private void MoveToShip()
    {
        GenerateToShipPath();

        iTween.MoveTo(root, iTween.Hash
            (
                "name", "ellipse",
                "path", path,
                "time", moveToShipTime,
                "easetype", iTween.EaseType.easeInQuad,
                "movetopath", true,
                "looptype", iTween.LoopType.none,
				"oncomplete","OnEndPoint",
				"oncompletetarget",gameObject
            ));
    }

	/// <summary>Moves from ship.</summary>
	private void MoveFromShip()
    {
        GenerateFromShipPath();

        iTween.MoveTo(root, iTween.Hash
            (
                "name", "ellipse2",
                "path", path,
                "time", moveFromShipTime,
                "easetype", iTween.EaseType.easeOutQuad,
                "movetopath", true,
                "looptype", iTween.LoopType.none,
				"oncomplete","OnStartPoint",
				"oncompletetarget",gameObject
            ));
    }

	/// <summary>Called when [end point].</summary>
	private void OnEndPoint()
    {
        // Once the attack time is over, or it cannot cover one dive, the end flag is never set, so
        // no return pass begins.
        if (attackTimer > attackTime || attackTime < moveToShipTime)
        {
            return;
        }
        isOnEndPoint = true;
        isMovingToShip = false;
    }

	/// <summary>Called when [start point].</summary>
	private void OnStartPoint()
    {
        isOnStartPoint = true;
    }

	/// <summary>Updates this instance.</summary>
	public override void Update()
    {
        // iTween ignores the game pause flag, so the path tween is paused and resumed here on each
        // change.
        if (GameGlodal.Pause && !isPaused)
        {
            iTween.Pause(root);
            isPaused = true;
        }
        if (!GameGlodal.Pause && isPaused)
        {
            iTween.Resume(root);
            isPaused = false;
        }

        if (GameGlodal.Pause && rigidbody != null)
        {
            rigidbody.Sleep();
        }

        base.Update();
    }

	/// <summary>Moves this instance.</summary>
	public override void Move()
    {
        if (attackTimer > 0f)
        {
            // Far ahead of the ship or mid dive, it faces the ship; otherwise it looks toward the
            // last path point.
            if (!isMovingToShip && root.transform.position.z-ShipPosition.z>Tic.ticUnit*.3f || isMovingToShip)
            {
                SmoothLook(RotateSmooth, ShipPosition - root.transform.position);
            }
            else if (!isMovingToShip && path!=null)
            {
				//look at negative point
                SmoothLook(FastSmooth, path[path.Length-1] - root.transform.position);
            }

			//shuting when i was close to ship
			if(isMovingToShip)
			{
				// Fires only while still more than 0.1 tic units ahead of the ship in Z.
				if (root.transform.position.z-ShipPosition.z>Tic.ticUnit*.1f && IsShipVisible)
				{
						Shuting();
				}	
			}
			//cansel attack when ship is not visible
			if(!IsShipVisible)
			{
				// With the ship out of sight and this one behind it, the next leg is held off.
				if(transform.position.z<ShipPosition.z)
				{
					return;		
				}
			}	
				
			if (isOnStartPoint)
			{
				isOnStartPoint=false;
				MoveToShip();
				isMovingToShip=true;
			}
			else if(isOnEndPoint)
			{
				//cansel attack if not visibale
				if(!IsShipVisible)
				{
					return;	
				}
				isOnEndPoint=false;
				MoveFromShip();	
			}
        }
        else
        {
            float distance = Vector3.Distance(transform.position, ShipPosition);
            float zoomSpeed = 1f - Zoomer.zoom / speedMove;

            cSpeed = zoomSpeed * Zoomer.speed*Tic.SecUnit ;

			// Starting the timer and setting the start flag leads the next Move into the attack
			// branch and the first dive.
			if (distance <= attackDistanse*Tic.ticUnit && IsShipVisible)
			{
			    StartCoroutine("StartAttackTimer");
			    isOnStartPoint = true;
			}
			else if (distance <= seeDistanse*Tic.ticUnit && IsShipVisible)
			{
				if(iScream)
				{
					SoundKeeper.soundKeeper.PlaySoundOnSight(soundOnSight, transform, 1f);
					iScream = false;		
				}
				OnSeeMove();
			}
			else
			{
			    OnStartMove();
			}
        }
    }

	/// <summary>Called when [see move].</summary>
	public override void OnSeeMove()
    {
        base.OnSeeMove();
        // Look At Player
        SmoothLook(FastSmooth, ShipPosition - root.transform.position);
        root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 1f, mSpeed);
    }

	/// <summary>Called when [start move].</summary>
	public override void OnStartMove()
    {
        base.OnStartMove();
        // Look Forward Direction
        SmoothLook(FastSmooth, -Vector3.forward);
        root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 1f, mSpeed);
    }

	/// <summary>Starts the attack timer.</summary>
	/// <returns>The attack timer.</returns>
	System.Collections.IEnumerator StartAttackTimer()
    {
        while (attackTimer < attackTime)
        {
            if (!GameGlodal.Pause)
            {
                attackTimer += Time.deltaTime;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
    
	/// <summary>Smooths the look.</summary>
	/// <param name="smooth">The smooth.</param>
	/// <param name="target">The target.</param>
	private void SmoothLook(float smooth, Vector3 target) // Apply smooth angle
    {
        var targetRotation = Quaternion.LookRotation(target, Vector3.up);
        
        var x = Mathf.SmoothDampAngle(root.transform.eulerAngles.x, targetRotation.eulerAngles.x, ref rotationVelocity.x, smooth);
        var y = Mathf.SmoothDampAngle(root.transform.eulerAngles.y, targetRotation.eulerAngles.y, ref rotationVelocity.y, smooth);
        var z = Mathf.SmoothDampAngle(root.transform.eulerAngles.z, targetRotation.eulerAngles.z, ref rotationVelocity.z, smooth);

        root.transform.eulerAngles = new Vector3(x, y, z);
    }

	/// <summary>Generates to ship path.</summary>
	private void GenerateToShipPath()
    {
        StartPoint = root.transform.position;

        // Z distance covered over the leg at the current zoom, added so the path keeps pace with
        // the scrolling world.
        float z = moveToShipTime * Zoomer.zoom * Tic.SecUnit;
        float y = UnityEngine.Random.Range(-yRange * Tic.ticUnit, yRange * Tic.ticUnit);
		// The end point is on the opposite X side from the start, so each dive crosses the ship.
		float x = StartPoint.x>0 ? -xOffset * Tic.ticUnit : xOffset * Tic.ticUnit;
		EndPoint = new Vector3(x, y, ShipPosition.z + zOffset * Tic.ticUnit + z);

        Vector3 middle = new Vector3(
            (StartPoint.x + EndPoint.x) / 2f,
            (StartPoint.y + EndPoint.y) / 2f,
            StartPoint.z + z * 0.1f);

        path = new[] { middle, EndPoint };
    }

	/// <summary>Generates from ship path.</summary>
	private void GenerateFromShipPath()
    {
         float z = moveFromShipTime * Zoomer.zoom * Tic.SecUnit;

        // The mid point mirrors the end point through the axis, making the return an arc.
        Vector3 middle = new Vector3(-EndPoint.x, -EndPoint.y, EndPoint.z + z * 0.1f);

        float y = UnityEngine.Random.Range(-yRange * Tic.ticUnit, yRange * Tic.ticUnit);
        float x = EndPoint.x > 0 ? UnityEngine.Random.Range(-deltaX * Tic.ticUnit, 0f) : UnityEngine.Random.Range(0, deltaX * Tic.ticUnit);

        // The new start is attackDistanse ahead of the ship, near the centre on the same side as
        // the dive's end.
        StartPoint = new Vector3(x, y, ShipPosition.z + attackDistanse * Tic.ticUnit + z);

        path = new[] { middle, StartPoint };
    }

	/// <summary>Gets or sets a value indicating whether [ai enabled].</summary>
	/// <value><c>true</c> if [ai enabled]; otherwise, <c>false</c>.</value>
	public override bool AiEnabled
    {
        get
        {
            return base.AiEnabled;
        }
        set
        {
            // Enabling resets the loop state and timer. Disabling stops the path tween and the
            // timer coroutine by name.
            aiEnabled = value;
            moveActive = aiEnabled;
            if (aiEnabled)
            {
                isOnEndPoint = false;
                isOnStartPoint = false;
                isMovingToShip = true;
                attackTimer = 0;
            }
            else
            {
                iTween.Stop(root);
                StopCoroutine("StartAttackTimer");
            }

        }
    }

    #endregion
}
