/*
 * Activates triggerName once every name in itemNames has been used as an item whose exact type is
 * ItemType, which subclasses override. Used names persist through a UsedListParammSaver; SetSaves
 * adopts its list and GetSaves writes state back into it. Progress is 0 until the set is complete
 * and 1 after, while GetTriggerProgressMax reports the share of names used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Player;
using UnityEngine;

public class THUseGroupItems:TriggerHandler {

	public string triggerName;
	public List<string> itemNames;

	public List<string> usedItems = new List<string>();

	UsedListParammSaver itemSaver = new UsedListParammSaver();

	#region Overrides

	public virtual Type ItemType {
		get {
			return typeof(Item);
		}
	}

	public override void OnUseItem(Item item) {

		if (player.triggers.IsActive(triggerName))
			return;

		if (item.GetType()!=ItemType)
			return;

		var itemName = item.name;
		// Each name is stored once, so repeated uses leave the counts unchanged.
		if (usedItems.All(s=>s!=itemName)) {
			usedItems.Add(itemName);
		}

		if (itemNames.Where(listedName=>!usedItems.Contains(listedName)).Any()) {
			progressValue = 0;
			progressMax = 0;
			return;
		}

		progressValue = 1;
		progressMax = 1;
		player.triggers.SetActivate(triggerName);

	}


	public override void SetSaves(ParammSaver s) {
		usedItems = ((UsedListParammSaver)s).used;
		progressValue = s.progressValue;
		progressMax = s.progressMax;

		itemSaver = s as UsedListParammSaver;
	}

	public override ParammSaver GetSaves() {
		itemSaver.progressMax = progressMax;
		itemSaver.progressValue = progressValue;

		itemSaver.used = usedItems;
		return itemSaver;
	}

	public override void ResetProgress() {
		base.ResetProgress();
		usedItems.Clear();
	}

	public override float GetTriggerProgressMax(string tr) {
		if (triggerName==tr) {
			var c = 0f;

			foreach (var v in itemNames) {
				if (usedItems.Contains(v))
					c++;
			}

			// Example: 3 of 4 listed names used gives 0.75.
			return Mathf.Clamp01(c/itemNames.Count);
		}
		return 0;
	}
	#endregion
}
