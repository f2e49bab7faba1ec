/*
 * At game start, marks the run as naked when the ship picked by the SelectShip preference has no
 * weapon, droid or armor other than null ones or ones named empty. Each update then adds
 * kilometres flown and keeps the best run in progressMax.
 */
using System.Linq;
using static Player;
using UnityEngine;

public class THInterpid:TriggerHandlerAchive {

	public bool naked;

	public override void OnGameStart() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		progressValue = 0;
		naked = false;

		var curSh = PlayerPrefs.GetInt("SelectShip",0);
		// A saved index past the end of the ship list leaves naked false, so nothing is counted in
		// that game.
		if (player.angar.ships.Count<=curSh)
			return;

		var ship = player.angar.ships[curSh];
		if (ship==null)
			return;

		if (ship.weapons.Where(item=>item!=null&&item.name!="empty").Any())
			return;

		if (ship.droids.Where(item=>item!=null&&item.name!="empty").Any())
			return;

		if (ship.armor!=null&&ship.armor.name!="empty")
			return;

		naked = true;
	}

	public override void OnGameUpdate() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (!naked)
			return;

		var speed = ShipCamerControll.Speed;
		progressValue = progressValue + Tic.KMFromUnit(speed);
		progressMax = Mathf.Max(progressMax,progressValue);

		CheckTriggers();
	}

}
