/*
 * A beam whose head moves toward the target while its LineRenderer spans from the head to the
 * emitter. Shots with no cursor target, and enemy shots, expire after missTime.
 */
using UnityEngine;

public class GDAMissleLaser:GDAMissle
{
	public LineRenderer line;
	public float missTime;
	private Vector3 vel;

	public override void Ini ()
	{
		if (TargetCursor.Enemy == null) {
			life = missTime;
		}

		if (side == ConflictSide.Enemy){
			life = missTime;
		}

		base.Ini ();
	}

	public override void Move ()
	{
		base.Move ();

		root.transform.position = Vector3.MoveTowards(root.transform.position, targetPosition, colSpeed * Time.deltaTime);

		
		if (root != null) {
			line.SetPosition (0, root.transform.position);
		}
		if (emiter != null){
			line.SetPosition(1, emiter.position);
		}
	}
}
