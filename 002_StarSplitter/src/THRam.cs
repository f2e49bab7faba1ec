/*
 * Counts Obj-type objects of any side destroyed by an emitter whose exact type is GameDamagerShip,
 * setting progressMax straight to the count.
 */
using UnityEngine;

public class THRam:TriggerHandlerAchive {

	public override void OnDestroyObj(GameDamager emiter,GameDamager target) {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (target.cObj!=GameDamager.ConflictObject.Obj)
			return;

		if (emiter.GetType()!=typeof(GameDamagerShip))
			return;

		progressValue++;
		progressMax = progressValue;
		CheckTriggers();
	}

}
