/*
 * Binds the laser of the ship chosen in preferences to this button with sound turned off, and sets
 * its timer back by one countdown so it starts ready to fire.
 */
using UnityEngine;

public class ShotInputLaser : ShotInput
{
	public override void PlaySound()
	{
		
	}
	
	public override void Start()
	{
		base.Start();
        if (CurPlayer == null) return;
        int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
        if (CurPlayer.angar.ships.Count <= shipIndex)
        {
            return;
        }
        Player.Ship ship = CurPlayer.angar.ships[shipIndex];
		Item = ship.laser;
        Item.timer = GameGlodal.GameTime - Item.countdown;
        timer = Item.timer;
	}
}
