/*
 * Accumulates kilometres flown without taking damage, resetting at each game start. A hit clears
 * the run unless an active HpModifier droid is found among the ship's droids or the loot system's
 * droids. progressMax keeps the best run.
 */
using System.Linq;
using static Player;
using UnityEngine;

public class THNimble:TriggerHandlerAchive {

	public override void OnGameStart() {
		progressValue = 0;
	}

	public override void OnGameUpdate() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		var speed = ShipCamerControll.Speed;
		progressValue = progressValue + Tic.KMFromUnit(speed);
		progressMax = Mathf.Max(progressMax,progressValue);

		CheckTriggers();
	}

	public override void OnGetDamag(GameDamager damager,float count) {
		var curSh = PlayerPrefs.GetInt("SelectShip",0);
		var ship = player.angar.ships[curSh];
		var lootDroids = Mapper.mapper.lootSystem.droids;
		var droids = ship.droids;
		// Concat is deferred, so both droid lists are read only when Any runs below.
		var allDroids = lootDroids.Concat(droids);

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (ship!=null) {
			if (allDroids.Any(
				droid => droid!=null&&droid.gameActive&&droid.droidType==StarSplitter.DroidType.HpModifier))
				return;
		}

		progressValue = 0;
	}
}
