/*
 * Counts each use of an item whose name is in itemNames and keeps the highest count in
 * progressMax; in the OneSesion cycle, the count restarts on entering the hangar.
 */
using System.Collections.Generic;
using UnityEngine;
using static Player;

public class THMUseItem:TriggerHandlerMission {

	public List<string> itemNames;

	#region Overrides*

	public override void OnUseItem(Item item) {

		if (item==null)
			return;

		if (!itemNames.Contains(item.name))
			return;

		progressValue++;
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
