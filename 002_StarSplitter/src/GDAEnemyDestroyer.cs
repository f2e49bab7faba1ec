/*
 * Enemy that flies forward, turns to face the ship once it sees it, and attacks when close. The
 * attack has two phases: strafing and shooting for attackTime seconds, then ramming. Move picks a
 * mode each frame from distance (scaled by Tic.ticUnit) and visibility. Once attackTimer is above
 * zero, it keeps attacking while the ship is visible. StartAttack advances attackTimer, skipping
 * paused frames, and swaps the trail effects. GenerateRandomPosition supplies new strafe targets
 * every Tick seconds until the timer reaches attackTime. The AiEnabled setter resets the timer on
 * enable, and on disable stops the attack and restores the back trails.
 */
using UnityEngine;

public sealed class GDAEnemyDestroyer : GDAFlying
{

	#region Fields

	/* private */

	/// <summary>The attack timer</summary>
	private float attackTimer;
	/// <summary>The random position</summary>
	private Vector3 randomPosition;
	/// <summary>The is ramming</summary>
	private bool isRamming;
	/// <summary>The rotation velocity</summary>
	private Vector3 rotationVelocity = Vector3.zero;
	/// <summary>The look smooth</summary>
	private const float LookSmooth = 0.2f;
	/// <summary>The look forward smooth</summary>
	private const float LookForwardSmooth = 3f;
	#endregion

	#region Parameters

	/* unity editors */

	/// <summary>The face trails</summary>
	public GameObject faceTrails;
	/// <summary>The back trails</summary>
	public GameObject backTrails;

	/* public */

	/// <summary>The attack smooth</summary>
	public float attackSmooth = 1f;
	/// <summary>The attack time</summary>
	public float attackTime = 5f;
	/// <summary>The tick</summary>
	public float Tick = 2;
	/// <summary>The ram speed</summary>
	public float ramSpeed = 0.5f;
	/// <summary>The x maximum</summary>
	public float XMax = 0.45f;
	/// <summary>The y maximum</summary>
	public float YMax = 0.25f;

	#endregion

	#region Methods

	/// <summary>Inis this instance.</summary>
	public override void Ini()
    {
        // Setting iScream before the base init lets the sight sound play once, on the first frame
        // the ship is seen.
        iScream = true;
        base.Ini();
        root.transform.LookAt(ShipPosition);
        StartCoroutine(GenerateRandomPosition());
    }

	/// <summary>Generates the random position.</summary>
	/// <returns>The random position.</returns>
	System.Collections.IEnumerator GenerateRandomPosition()
    {
        // The first target appears only after the first wait, so randomPosition is the origin for
        // the first Tick seconds; with XMax 0.45, later x values fall within ±0.45·ticUnit.
        while (attackTimer < attackTime)
        {
            yield return new WaitForSeconds(Tick);
            float randX = UnityEngine.Random.Range(-XMax * Tic.ticUnit, XMax * Tic.ticUnit);
            float randY = UnityEngine.Random.Range(-YMax*Tic.ticUnit,YMax*Tic.ticUnit);
            randomPosition = new Vector3(randX, randY, 0f);
        }
    }

	/// <summary>Updates this instance.</summary>
	public override void Update()
    {
        if (GameGlodal.Pause && rigidbody!=null)
        {
            // The rigidbody is put to sleep every paused frame so physics does not drift it.
            rigidbody.Sleep();
        }

        base.Update();
    }

	/// <summary>Moves this instance.</summary>
	public override void Move()
    {
        float distance = Vector3.Distance(transform.position, ShipPosition);

        // With zoom 2 and speedMove 10, zoomSpeed is 0.8; cSpeed scales the speed of every mode.
        float zoomSpeed = 1f - Zoomer.zoom / speedMove;

        cSpeed =  zoomSpeed * Zoomer.speed*Tic.SecUnit ;

		// A started attack continues even after leaving attack range, but only while the ship is
		// visible; otherwise it falls to the sight or forward branch.
		if ((distance <= attackDistanse*Tic.ticUnit || attackTimer > 0f) && IsShipVisible)
        {
			OnAtackMove();
        }
        else if (distance <= seeDistanse*Tic.ticUnit && IsShipVisible)
        {
			if(iScream)
			{
				SoundKeeper.soundKeeper.PlaySoundOnSight(soundOnSight,transform,1f);
				iScream = false;		
			}	
			OnSeeMove();
        }
        else
        {
            OnStartMove();
        }
    }

	/// <summary>Called when [see move].</summary>
	public override void OnSeeMove()
    {
        base.OnSeeMove();

        LookAtShip();
        // dir is whatever the base call left; this only caps the approach speed.
        mSpeed = cSpeed * seeMoveSpeed;
        root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 1f, mSpeed);
    }

	/// <summary>Called when [start move].</summary>
	public override void OnStartMove()
    {
        base.OnStartMove();
        LookForward();
        // Forward flight uses the same seeMoveSpeed cap as the sight mode, with the slow 3 s turn
        // toward −z.
        mSpeed = cSpeed * seeMoveSpeed;
        root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 1f, mSpeed);
    }

	/// <summary>Called when [atack move].</summary>
	public override void OnAtackMove()
    {
        // StartCoroutine runs StartAttack up to its first yield, so unless paused the timer leaves
        // zero in the same frame and the coroutine is not started twice.
        if (Mathf.Approximately(attackTimer, 0f))
        {
            StartCoroutine("StartAttack");
        }

        if (attackTimer < attackTime)  // Attack time
        {
            mSpeed = cSpeed * attackMoveSpeed;
            // The aim point eases toward the current random target through vel2, while its depth
            // stays pinned at attackDistanse ahead of the ship.
            dir = Vector3.SmoothDamp(dir, randomPosition, ref vel2, attackSmooth, mSpeed);
            dir.z = ShipPosition.z + attackDistanse * Tic.ticUnit;
            // The enemy shoots only while its renderer is visible to some camera.
            if (renderer != null && renderer.isVisible)
            {
                Shuting();
            }
            LookAtShip();
            root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 0.3f, mSpeed);
        }
        else  // ramming
        {
            // On the first ramming frame, dir snaps to the current position so the ram starts from
            // where the enemy is.
            if (!isRamming && attackTimer > attackTime)
            {
                dir = root.transform.position;
                isRamming = true;
            }
            // More than 20 units in front of the ship, it closes in: dir moves at most ramSpeed
            // per call toward the ship, and the trails switch to the back set once.
            if (transform.position.z - ShipPosition.z > 20f)
            {
                if (backTrails != null && !backTrails.active)
                {
                    backTrails.SetActiveRecursively(true);
                    if (faceTrails != null)
                    {
                        faceTrails.SetActiveRecursively(false);
                    }
                }

                LookAtShip();
                dir = Vector3.MoveTowards(dir, ShipPosition, ramSpeed);
                root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 0.1f);
            }
            else  // First move from player
            {
                // The target here is forward·cSpeed·3 measured from the world origin, not from the
                // enemy.
                dir = Vector3.MoveTowards(dir, root.transform.forward*cSpeed*3f, ramSpeed);
                root.transform.position = Vector3.SmoothDamp(root.transform.position, dir, ref vel, 0.1f);
            }
        }
    }
    
	/// <summary>Looks at ship.</summary>
	private void LookAtShip()
    {
        // Each Euler axis is smoothed separately with the shared rotationVelocity; LookSmooth 0.2
        // s turns much faster than LookForwardSmooth 3 s.
        var targetRotation = Quaternion.LookRotation(ShipPosition - root.transform.position, Vector3.up);
        var x = Mathf.SmoothDampAngle(root.transform.eulerAngles.x, targetRotation.eulerAngles.x, ref rotationVelocity.x, LookSmooth);
        var y = Mathf.SmoothDampAngle(root.transform.eulerAngles.y, targetRotation.eulerAngles.y, ref rotationVelocity.y, LookSmooth);
        var z = Mathf.SmoothDampAngle(root.transform.eulerAngles.z, targetRotation.eulerAngles.z, ref rotationVelocity.z, LookSmooth);

        root.transform.eulerAngles = new Vector3(x, y, z);
    }

	/// <summary>Looks the forward.</summary>
	private void LookForward()
    {
        // Vector3.back makes the forward look face toward −z.
        var targetRotation = Quaternion.LookRotation(Vector3.back, Vector3.up);
        var x = Mathf.SmoothDampAngle(root.transform.eulerAngles.x, targetRotation.eulerAngles.x, ref rotationVelocity.x, LookForwardSmooth);
        var y = Mathf.SmoothDampAngle(root.transform.eulerAngles.y, targetRotation.eulerAngles.y, ref rotationVelocity.y, LookForwardSmooth);
        var z = Mathf.SmoothDampAngle(root.transform.eulerAngles.z, targetRotation.eulerAngles.z, ref rotationVelocity.z, LookForwardSmooth);

        root.transform.eulerAngles = new Vector3(x, y, z);
    }

	/// <summary>Starts the attack.</summary>
	/// <returns>The attack.</returns>
	System.Collections.IEnumerator StartAttack()
    {
        // The attack switches the visible trails from the back set to the face set.
        if (faceTrails != null)
        {
            faceTrails.SetActiveRecursively(true);
        }

        if (backTrails != null)
        {
            backTrails.SetActiveRecursively(false); 
        }

        // Waiting one deltaTime makes this roughly a per-frame counter; paused frames add nothing,
        // so attackTime counts unpaused play time.
        while (attackTimer < attackTime)
        {
            if (!GameGlodal.Pause)
            {
                attackTimer += Time.deltaTime;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    #endregion

    #region Parameters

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
            // aiEnabled and moveActive always follow the same value.
            aiEnabled = value;
            moveActive = aiEnabled;
            if (aiEnabled)
            {
                // A zero timer lets the next attack frame start StartAttack again through the
                // Approximately check.
                attackTimer = 0f;
            }
            else
            {
                if (faceTrails != null)
                {
                    faceTrails.SetActiveRecursively(false);
                }

				if (backTrails != null)
				{
					backTrails.SetActiveRecursively(true); 
				}
                isRamming = false;
                // Stopping by name works because StartAttack is started by its string name.
                StopCoroutine("StartAttack");
            }

        }
    }

    #endregion
}
