/*
 * Droid that hovers around the current ship inside a ring, between sphereMin and sphereMax, in the
 * XY plane, with its depth pinned to the ship's z plus zOffset. Ini sets the icon sprite from the
 * item's atlas and starts a coroutine that picks a new random target every second. Move re-reads
 * the ship position into shipCenter each call. Inside the ring it eases toward the target; outside
 * it, it is pulled faster back to the ring's middle radius. GenerateDirection and InsideSphere
 * both measure against shipCenter, so they use the position from the latest Move.
 */
using UnityEngine;

public class GDADroidRandomFlying : GDADroid
{
	#region Fields

	/// <summary>The ico</summary>
	public exSprite ico;

	/// <summary>The vel</summary>
	private Vector3 vel;
	/// <summary>The random position</summary>
	private Vector3 randomPosition;
	/// <summary>The track</summary>
    private Vector3 track;
	#endregion

	#region Parameters

	/// <summary>The slow smooth</summary>
	public float slowSmooth = 1f;
	/// <summary>The fast smooth</summary>
	public float fastSmooth = 0.7f;

	/// <summary>The sphere max</summary>
	public float sphereMax = 20;
	/// <summary>The sphere min</summary>
	public float sphereMin = 5;

	/// <summary>The ship center</summary>
	private Vector3 shipCenter = Vector3.zero;
	/// <summary>The z offset</summary>
	public float zOffset = 5f;

	/// <summary>The tick</summary>
	private const float Tick = 1f;

	#endregion

	#region Methods

	/// <summary>Inis this instance.</summary>
	public override void Ini()
    {
        base.Ini();

        // Without item data, neither the icon nor the retarget coroutine is set up, but Move still
        // redraws the target whenever it falls outside the ring.
        if (droidItem == null)
        {
            return;
        }

        if (ico != null)
        {
            ico.SetSprite(droidItem.atlas, droidItem.atlas.GetIndexByName(droidItem.textureName), false);
            ico.ForceUpdateMesh(ico.meshFilter.mesh);
        }

        StartCoroutine(GenerateTick());
    }

	/// <summary>Generates the tick.</summary>
	/// <returns>The tick.</returns>
	System.Collections.IEnumerator GenerateTick()
    {
        // gameActive is checked only after each one-second wait, so the loop ends up to a second
        // after it turns false.
        while (droidItem.gameActive)
        {
            yield return new WaitForSeconds(Tick);
            GenerateDirection();
        }
    }

	/// <summary>Moves this instance.</summary>
	public override void Move()
    {
        if (root == null)
        {
            return;
        }

        if (Mapper.mapper.curShip == null)
        {
            return;
        }

        shipCenter = Mapper.mapper.curShip.transform.position;

        // Both the Vector3 arguments and shipCenter convert to Vector2 here, so the ring test
        // ignores depth.
        if (InsideSphere(root.transform.position))
        {
            // Targets drawn by GenerateDirection lie between sphereMin·√2 and sphereMax·√2 from
            // the centre; with the defaults 5 and 20 that is 7.07 to 28.3, so draws beyond 20 are
            // rejected and redrawn, at most once per call.
            if (!InsideSphere(randomPosition))
            {
                GenerateDirection();
            }

            // vel is shared by both branches, so switching between them keeps the current velocity
            // instead of restarting it.
            track = Vector3.SmoothDamp(root.transform.position, randomPosition, ref vel, slowSmooth);
            root.transform.position = new Vector3(track.x, track.y, shipCenter.z + zOffset);
        }
        else
        {
            // The target is the point on the middle circle toward the droid, at radius (20+5)/2 =
            // 12.5 with the defaults; a droid exactly on the ship centre gets a zero direction and
            // is pulled to the centre.
            Vector3 outSphereDirecion = new Vector2(shipCenter.x, shipCenter.y) + (new Vector2(root.transform.position.x, root.transform.position.y) - new Vector2(shipCenter.x, shipCenter.y)).normalized * (sphereMax + sphereMin) / 2f;
            outSphereDirecion.z = shipCenter.z + zOffset;
            track = Vector3.SmoothDamp(root.transform.position, outSphereDirecion, ref vel, fastSmooth);
            root.transform.position = new Vector3(track.x, track.y, shipCenter.z + zOffset);
        }
    }

	/// <summary>Generates the direction.</summary>
	private void GenerateDirection()
    {
        // The int overload Random.Range(0, 2) returns 0 or 1, which picks the sign, so each axis
        // offset has a magnitude between sphereMin and sphereMax.
        float x = UnityEngine.Random.Range(0, 2) == 1 ? Random.Range(sphereMin, sphereMax) : Random.Range(-sphereMax, -sphereMin);
        float y = UnityEngine.Random.Range(0, 2) == 1 ? Random.Range(sphereMin, sphereMax) : Random.Range(-sphereMax, -sphereMin);
        randomPosition = new Vector3(x + shipCenter.x, y + shipCenter.y, 0f);
    }

	/// <summary>Insides the sphere.</summary>
	/// <param name="point">The point.</param>
	/// <returns>returnsInsideSphere.</returns>
	private bool InsideSphere(Vector2 point)
    {
        // Both bounds are strict, so a point exactly at either radius counts as outside.
        return Vector2.Distance(point, shipCenter) < sphereMax && Vector2.Distance(point, shipCenter) > sphereMin;
    }

    #endregion
}
