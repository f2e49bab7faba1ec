/*
 * Assigns the droids fitted to the ship chosen by the SelectShip preference to up to three droid
 * buttons, and destroys any button left without a droid. Slots that are null or named empty are
 * dropped before counting. If there is no player or the index falls outside the hangar, all three
 * buttons are left untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotInputDroidPlacer : MonoBehaviour {
	public ShotInputDroid droid1;
	public ShotInputDroid droid2;
	public ShotInputDroid droid3;
    public Player CurPlayer
    {
        get { return Mapper.mapper.player; }
    }
    private Player.Ship ship;
    private List<Player.EqupmentDroid> availableDroids = new List<Player.EqupmentDroid>();
	// Use this for initialization
	public void Start () {
        availableDroids = new List<Player.EqupmentDroid>();
	    if (CurPlayer == null) return;
       int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
      if (CurPlayer.angar.ships.Count <= shipIndex)
        {
            return;
        }
      ship = CurPlayer.angar.ships[shipIndex];
        foreach (var availableDroid in ship.droids)
        {
            // Filtering before assignment packs the fitted droids into droid1, droid2 and droid3
            // in order, so gaps between ship slots never leave an empty button between filled
            // ones.
            if (availableDroid == null || availableDroid.name == string.Empty || availableDroid.name =="empty") continue;
            availableDroids.Add(availableDroid);
        }
        switch (availableDroids.Count)
        {
            case 0:
                Destroy(droid1.gameObject);
                Destroy(droid2.gameObject);
                Destroy(droid3.gameObject);
                break;
            case 1:
                droid1.Item = availableDroids[0];
                Destroy(droid2.gameObject);
                Destroy(droid3.gameObject);
                break;
            case 2:
                droid1.Item = availableDroids[0];
                droid2.Item = availableDroids[1];
                Destroy(droid3.gameObject);
                break;
            case 3:
                droid1.Item = availableDroids[0];
                droid2.Item = availableDroids[1];
                droid3.Item = availableDroids[2];
                break;
        }
	}
}
