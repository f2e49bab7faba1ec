/*
 * Accumulates kilometres flown in each game from ShipCamerControll.Speed, restarting at game start
 * unless all three triggers are active, and keeps the longest game in progressMax.
 */
using UnityEngine;

public class THSurvivable:TriggerHandlerAchive {
	public override void OnGameStart() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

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
}
