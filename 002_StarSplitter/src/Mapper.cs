using UnityEngine;

/// <summary>
/// The flight scene's directory: the player, the ship flown (the hangar's choice, spawned under
/// the rig) with its barrels, the loot system, the cursor and the current universe's settings.
/// </summary>
public class Mapper : MonoBehaviour
{
	public static Mapper mapper;
	public static Camera ShipCam;

	public Player player;
	public Camera shipCam;
	public Transform shipPivot;
	/// <summary>The flight's ships in hangar order, for when the hangar's choice did not come along.</summary>
	public GameObject[] ships;
	public LootSystem lootSystem;
	public Transform targetCursor;
	public HpViuwer hpViuwer;

	[HideInInspector] public GameObject curShip;
	[HideInInspector] public Transform barrel1, barrel2, barrel3, barrel4, barrel5, barrel6, barrel7, barrel8, barrel9;
	[HideInInspector] public float PTFromTic;
	[HideInInspector] public Vector3 Dificult;

	void Awake()
	{
		mapper = this;
		ShipCam = shipCam;
		int n = PlayerPrefs.GetInt("SelectShip", 0);
		GameObject prefab = GameGlodal.selectedShip != null ? GameGlodal.selectedShip : (ships != null && n < ships.Length ? ships[n] : null);
		if (prefab == null)
			return;
		curShip = Instantiate(prefab) as GameObject;
		curShip.transform.parent = shipPivot;
		curShip.transform.localPosition = Vector3.zero;
		curShip.transform.localRotation = Quaternion.identity;
		ShipMapper m = curShip.GetComponent<ShipMapper>();
		if (m != null)
		{
			barrel1 = m.barrel1; barrel2 = m.barrel2; barrel3 = m.barrel3;
			barrel4 = m.barrel4; barrel5 = m.barrel5; barrel6 = m.barrel6;
			barrel7 = m.barrel7; barrel8 = m.barrel8; barrel9 = m.barrel9;
		}
	}

	void Start()
	{
		int u = PlayerPrefs.GetInt("curUniverse", 0), ship = PlayerPrefs.GetInt("SelectShip", 0);
		if (u < player.angar.universes.Count)
		{
			Dificult = player.angar.universes[u].difficulty;
			PTFromTic = player.angar.universes[u].ptPerTic;
		}
		PlayerPrefs.SetInt("FlightCount", PlayerPrefs.GetInt("FlightCount", 0) + 1);
		Player.triggerHandlerPublesher.GameStart();
		// The armor fitted is used for the whole flight.
		if (ship < player.angar.ships.Count && player.angar.ships[ship].armor != null)
			Player.triggerHandlerPublesher.UseItem(player.angar.ships[ship].armor);
	}

	void OnDestroy()
	{
		// A flight left without dying ends with its scene, while the Player's handlers still listen.
		Player.triggerHandlerPublesher.GameEnd();
		if (mapper == this)
			mapper = null;
	}
}
