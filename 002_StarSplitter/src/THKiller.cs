/*
 * Counts destroyed Obj-type enemy objects within one game. The count restarts at each game start
 * unless all three triggers are active, and progressMax keeps the best game.
 */
using UnityEngine;

public class THKiller:TriggerHandlerAchive {

	public override void OnGameStart() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		progressValue = 0;
	}

	public override void OnDestroyObj(GameDamager emiter,GameDamager target) {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (target.cObj!=GameDamager.ConflictObject.Obj)
			return;

		if (target.side!=GameDamager.ConflictSide.Enemy)
			return;

		progressValue++;
		progressMax = Mathf.Max(progressMax,progressValue);
		CheckTriggers();
	}
}
