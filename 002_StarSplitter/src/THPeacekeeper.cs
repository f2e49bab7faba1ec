/*
 * Accumulates kilometres flown while no Obj-type target takes damage, resetting at each game
 * start. Damage dealt by a droid, or dealt to the object named by WebName, does not reset the run.
 * progressMax keeps the best run.
 */
using UnityEngine;

public class THPeacekeeper:TriggerHandlerAchive {

	const string WebName = "web01";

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

	public override void OnSetDamag(GameDamager emiter,GameDamager target,float count) {
		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (target.cObj==GameDamager.ConflictObject.Obj
			&&!(emiter is GDADroid)
			&&target.name!=WebName) {
			progressValue = 0;
		}

	}
}
