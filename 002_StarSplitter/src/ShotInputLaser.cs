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
        int buySelectIndex = PlayerPrefs.GetInt("SelectShip", 0);
        if (CurPlayer.angar.ships.Count <= buySelectIndex)
        {
            return;
        }
        Player.Ship ship = CurPlayer.angar.ships[buySelectIndex];
		Item = ship.laser;
        // Backdates the timer so the laser starts off cooldown.
        Item.timer = GameGlodal.GameTime - Item.countdown;
        timer = Item.timer;
	}
}
