/*
 * Counts destroyed Obj-type enemy objects until all three triggers are active, setting progressMax
 * straight to the running count before CheckTriggers runs.
 */
using static Player;
using UnityEngine;

public class THFigther:TriggerHandlerAchive {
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
		progressMax = progressValue;
		CheckTriggers();
	}

}
