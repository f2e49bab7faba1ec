/*
 * Counts destroyed Obj-type objects on the Envarement side with no per-game reset here;
 * progressMax is set straight to the count, then triggers are checked.
 */
using UnityEngine;

public class THSpaceCleaner:TriggerHandlerAchive {

	public override void OnDestroyObj(GameDamager emiter,GameDamager target) {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (target.cObj!=GameDamager.ConflictObject.Obj)
			return;

		if (target.side!=GameDamager.ConflictSide.Envarement)
			return;

		progressValue++;
		progressMax = progressValue;
		CheckTriggers();
	}
}
