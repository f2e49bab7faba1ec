using UnityEngine;

/// <summary>
/// On a ship's root: its weapon mounts; a mount may be given for several barrels.
/// </summary>
public class ShipMapper : MonoBehaviour
{
	public Transform barrel1;
	public Transform barrel2;
	public Transform barrel3;
	public Transform barrel4;
	public Transform barrel5;
	public Transform barrel6;
	public Transform barrel7;
	public Transform barrel8;
	public Transform barrel9;
}
