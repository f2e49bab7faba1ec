/*
 * Adds kilometres flown to progress each update, but only in games where the selected ship carries
 * every listed item and the current universe is listed. Either check is skipped when its ignor
 * flag is true. In the OneSesion cycle, the value restarts on entering the hangar.
 */
using System.Linq;
using UnityEngine;

public class THMKM:TriggerHandlerMission {

	public bool ignorItemName = true;
	public System.Collections.Generic.List<string> itemNames = new System.Collections.Generic.List<string>();

	public bool ignorUniverses = true;
	public System.Collections.Generic.List<string> universeNames = new System.Collections.Generic.List<string>();



	/// <summary>
	/// Both flags start true, and each game start checks them again for that game's ship and
	/// universe.
	/// </summary>
	bool equpedItems = true;
	bool actualUniverse = true;

	#region Overrides*

	public override void OnGameStart() {
		if (!ignorItemName) {
			equpedItems = true;
			var curSh = PlayerPrefs.GetInt("SelectShip",0);
			if (player.angar.ships.Count>curSh) {
				var ship = player.angar.ships[curSh];

				// Every listed name must be found on the laser, armor, weapons or droids; one
				// missing name clears the flag, and the loop still runs to the end.
				foreach (var itemName in itemNames) {
					if (ship.laser.name==itemName)
						continue;
					if (ship.armor.name==itemName)
						continue;
					if (ship.weapons.Any(weapon => weapon.name==itemName))
						continue;
					if (ship.droids.Any(droid=>droid.name==itemName))
						continue;

					equpedItems = false;
				}

			} else {
				equpedItems = false;
			}
		}

		if (!ignorUniverses) {
			// An empty universeNames list leaves the flag false, so nothing is counted.
			actualUniverse = false;
			foreach (var universeName in universeNames) {
				if (player.CurUniverse==universeName) {
					actualUniverse = true;
					break;
				}
			}
		}

	}

	public override void OnGameUpdate() {
		

		if (!equpedItems)
			return;

		if (!actualUniverse)
			return;

		var speed = ShipCamerControll.Speed;
		progressValue = progressValue+Tic.KMFromUnit(speed);
		progressMax = Mathf.Max(progressMax,progressValue);

		CheckTrigger();
	}


	public override void OnAngarStart() {
		switch (cycle) {
			case Cycle.All:
				break;
			case Cycle.OneSesion:
				progressValue = 0;
				break;
		}
	}
	#endregion
}
