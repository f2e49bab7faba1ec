/*
 * Counts destroyed objects that pass a set of optional filters: target side, target object kind,
 * the weapon item that fired, and the target's name. Each filter is skipped when its ignor flag is
 * true. In the OneSesion cycle, the count restarts on entering the hangar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class THMHuntNCheck:TriggerHandlerMission {

	public bool ignorItemName = false;
	public List<string> itemNames = new List<string>();
	public bool ignorObjectName = true;
	public List<string> objectNames = new List<string>();
	public bool ignorConflictSide = true;
	public GameDamager.ConflictSide side = GameDamager.ConflictSide.Enemy;
	public bool ignorCinflictObject = true;
	public GameDamager.ConflictObject obj = GameDamager.ConflictObject.Obj;

	public override void OnDestroyObj(GameDamager emiter,GameDamager target) {
		if (emiter==null)
			return;

		// A null target passes the side and kind filters but fails the name filter.
		if (!ignorConflictSide&&target!=null&&target.side!=side)
			return;

		if (!ignorCinflictObject&&target!=null&&target.cObj!=obj)
			return;

		// Only missiles and blows carry a weapon item, so any other emitter is rejected when item
		// names are checked.
		if (!ignorItemName) {
			if (emiter is GDAMissle) {
				var miss = emiter as GDAMissle;
				if (miss.WeaponItem==null)
					return;

				if (!itemNames.Contains(miss.WeaponItem.name))
					return;
			} else if (emiter is GameDamagerBlow) {
				var blow = emiter as GameDamagerBlow;
				if (blow.WeaponItem==null)
					return;

				if (!itemNames.Contains(blow.WeaponItem.name))
					return;
			} else {
				return;
			}
		}

		if (!ignorObjectName) {
			if (target==null)
				return;

			if (!objectNames.Contains(target.name))
				return;
		}

		progressValue++;
		progressMax = Mathf.Max(progressMax,progressValue);
		CheckTrigger();
	}

	#region Overrides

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
