/*
 * Counts loot pickups in the current game, restarting at every game start, and keeps the best game
 * in progressMax before checking triggers.
 */
using UnityEngine;

public class THLucky:TriggerHandlerAchive {

	public override void OnGameStart() {
		progressValue = 0;
	}

	public override void OnGetLoot(GameDamager lootDamager) {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		progressValue++;
		progressMax = Mathf.Max(progressMax,progressValue);
		CheckTriggers();
	}


}
