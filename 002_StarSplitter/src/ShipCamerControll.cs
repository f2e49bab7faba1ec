using UnityEngine;

/// <summary>
/// Flies the rig (camera and ship) forward at the throttle's pace and publishes each unpaused
/// flight frame.
/// </summary>
public class ShipCamerControll : MonoBehaviour
{
	/// <summary>Units flown in the last update.</summary>
	public static float Speed;

	public GameObject ship;

	void Start()
	{
		if (ship == null && Mapper.mapper != null)
			ship = Mapper.mapper.curShip;
	}

	void Update()
	{
		Speed = 0;
		if (GameGlodal.Pause)
			return;
		Speed = Zoomer.zoom * Zoomer.speed * Tic.SecUnit * Time.deltaTime;
		transform.position = transform.position + Vector3.forward * Speed;
		Player.triggerHandlerPublesher.GameUpdate();
	}
}
