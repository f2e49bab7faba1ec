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
		int ship = PlayerPrefs.GetInt("SelectShip", 0);
		GameObject prefab = GameGlodal.selectedShip != null ? GameGlodal.selectedShip : (ships != null && ship < ships.Length ? ships[ship] : null);
		if (prefab == null)
			return;
		curShip = Instantiate(prefab) as GameObject;
		curShip.transform.parent = shipPivot;
		curShip.transform.localPosition = Vector3.zero;
		curShip.transform.localRotation = Quaternion.identity;
		ShipMapper shipMapper = curShip.GetComponent<ShipMapper>();
		if (shipMapper != null)
		{
			barrel1 = shipMapper.barrel1; barrel2 = shipMapper.barrel2; barrel3 = shipMapper.barrel3;
			barrel4 = shipMapper.barrel4; barrel5 = shipMapper.barrel5; barrel6 = shipMapper.barrel6;
			barrel7 = shipMapper.barrel7; barrel8 = shipMapper.barrel8; barrel9 = shipMapper.barrel9;
		}
	}

	void Start()
	{
		int universe = PlayerPrefs.GetInt("curUniverse", 0), ship = PlayerPrefs.GetInt("SelectShip", 0);
		if (universe < player.angar.universes.Count)
		{
			Dificult = player.angar.universes[universe].difficulty;
			PTFromTic = player.angar.universes[universe].ptPerTic;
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
