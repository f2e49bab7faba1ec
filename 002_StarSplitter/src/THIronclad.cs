/*
 * Records which armor items have been used and grades progress into tiers: 0 until every
 * bronze-list armor is used, 1 until every silver-list armor is, 2 until every gold-list armor is,
 * and 3 after that. Used names persist through a UsedListParammSaver. SetSaves adopts the loaded
 * saver's list, and GetSaves writes the current state back into that same object. Each trigger's
 * progress is the share of its tier list already used.
 */
using System.Collections.Generic;
using System.Linq;
using static Player;
using UnityEngine;

public class THIronclad:TriggerHandlerAchive {

	public List<string> usedArmors = new List<string>();

	public List<string> bronzArmors;
	public List<string> silverArmors;
	public List<string> goldDArmors;

	UsedListParammSaver armorSaver = new UsedListParammSaver();

	#region Оверрайды

	public override void OnUseItem(Item item) {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		// Only the exact EqupmentArmor type passes, so subclasses of it are ignored.
		if (item.GetType()!=typeof(EqupmentArmor))
			return;

		var itemName = item.name;
		// Each name is stored once, so repeated uses do not change any count.
		if (usedArmors.All(s=>s!=itemName)) {
			usedArmors.Add(itemName);
		}

		if (bronzArmors.Where(armor=>!usedArmors.Contains(armor)).Any()) {
			progressValue = 0;
			progressMax = 0;
			CheckTriggers();
			return;
		}

		if (silverArmors.Where(armor=>!usedArmors.Contains(armor)).Any()) {
			progressValue = 1;
			progressMax = 1;
			CheckTriggers();
			return;
		}

		if (goldDArmors.Where(armor=>!usedArmors.Contains(armor)).Any()) {
			progressValue = 2;
			progressMax = 2;
			CheckTriggers();
			return;
		}

		progressValue = 3;
		progressMax = 3;
		CheckTriggers();
	}


	public override void SetSaves(ParammSaver s) {
		usedArmors = ((UsedListParammSaver)s).used;
		progressValue = s.progressValue;
		progressMax = s.progressMax;

		armorSaver = s as UsedListParammSaver;
	}

	public override ParammSaver GetSaves() {
		armorSaver.progressMax = progressMax;
		armorSaver.progressValue = progressValue;

		armorSaver.used = usedArmors;
		return armorSaver;
	}

	public override void ResetProgress() {
		base.ResetProgress();
		usedArmors.Clear();
	}

	public override float GetTriggerProgressMax(string triggerName) {
		if (triggerName==triggerBronz) {
			var c = 0f;

			foreach (var bronzArmor in bronzArmors) {
				if (usedArmors.Contains(bronzArmor))
					c++;
			}

			// Example: 2 of 4 bronze armors used gives 2/4 = 0.5.
			return Mathf.Clamp01(c/bronzArmors.Count);
		}
		if (triggerName==triggerSilver) {
			var c = 0f;

			foreach (var silverArmor in silverArmors) {
				if (usedArmors.Contains(silverArmor))
					c++;
			}

			return Mathf.Clamp01(c/silverArmors.Count);
		}
		if (triggerName==triggerGold) {
			var c = 0f;

			foreach (var goldArmor in goldDArmors) {
				if (usedArmors.Contains(goldArmor))
					c++;
			}

			return Mathf.Clamp01(c/goldDArmors.Count);
		}

		return 0;
	}

	public override float GetTriggerProgressCur(string triggerName) {
		return GetTriggerProgressMax(triggerName);
	}

	#endregion

}
