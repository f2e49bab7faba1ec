/*
 * Gives each trigger its own distance counter, tied to one universe: kilometres flown in
 * bronzUnivers, silverUnivers or goldUnivers feed only the matching counter. OnGameStart picks the
 * counter from player.CurUniverse, OnGameUpdate adds distance to it, and CheckSeporateTriggers
 * activates each trigger whose counter reaches its threshold. At app start, the bronze counter is
 * raised to the shared progress values or the LBTotalKM total, each capped at bronzVal.
 */
using UnityEngine;

public class THLongDistanceTrucker:TriggerHandlerAchive {

	public string bronzUnivers;
	public string silverUnivers;
	public string goldUnivers;

	public float progressBronz;
	public float progressBronzMax;

	public float progressSilver;
	public float progressSilverMax;

	public float progressGold;
	public float progressGoldMax;

	/// <summary>
	/// The values 0, 1 and 2 select the bronze, silver and gold counter; a universe matching none
	/// of the names falls back to 0, bronze.
	/// </summary>
	int actualUniverse;

	public LBTotalKM totalKM;

	SeporateAchiveListParammSaver prSaver = new SeporateAchiveListParammSaver();

	#region Overrides

	public override void OnAppStart() {
		if (player.triggers.IsActive(triggerBronz))
			return;

		// Older shared progress is carried into the bronze counter only when it is larger, capped
		// so it never exceeds bronzVal.
		if (progressValue>progressBronz) {
			progressBronz = Mathf.Min(progressValue,bronzVal);
		}
		if (progressMax>progressBronzMax) {
			progressBronzMax = Mathf.Min(progressMax,bronzVal);
		}

		// Example: with bronzVal 1000 and a total of 1500 km, both bronze values become 1000.
		if (totalKM!=null&&progressBronzMax<totalKM.progressMax) {
			progressBronz = Mathf.Min(totalKM.progressMax,bronzVal);
			progressBronzMax = progressBronz;
		}

		CheckSeporateTriggers();
	}

	public override void OnGameStart() {
		actualUniverse = 0;

		if (player.CurUniverse==bronzUnivers)
			actualUniverse = 0;
		// The checks run in order, so if universe names repeat, the last match wins.
		if (player.CurUniverse==silverUnivers)
			actualUniverse = 1;
		if (player.CurUniverse==goldUnivers)
			actualUniverse = 2;
	}

	public override void OnGameUpdate() {

		if (player.triggers.IsActive(triggerGold)
		&& player.triggers.IsActive(triggerSilver)
		&& player.triggers.IsActive(triggerBronz))
			return;

		var speed = ShipCamerControll.Speed;

		switch (actualUniverse) {
			case 0:
				// A finished tier stops counting even while the other tiers are still open.
				if (player.triggers.IsActive(triggerBronz))
					return;

				progressBronz = progressBronz + Tic.KMFromUnit(speed);
				progressBronzMax = progressBronz;
				break;
			case 1:
				if (player.triggers.IsActive(triggerSilver))
					return;

				progressSilver = progressSilver+Tic.KMFromUnit(speed);
				progressSilverMax = progressSilver;
				break;
			case 2:
				if (player.triggers.IsActive(triggerGold))
					return;

				progressGold = progressGold+Tic.KMFromUnit(speed);
				progressGoldMax = progressGold;
				break;
		}

		CheckSeporateTriggers();
	}

	public void CheckSeporateTriggers() {
		// Each trigger is checked on its own, so crossing several thresholds in one call activates
		// all of them.
		if (!player.triggers.IsActive(triggerGold)&&(progressGold>=goldVal)) {
			player.triggers.SetActivate(triggerGold);
		}
		if (!player.triggers.IsActive(triggerSilver)&&(progressSilver>=silverVal)) {
			player.triggers.SetActivate(triggerSilver);
		}
		if (!player.triggers.IsActive(triggerBronz)&&(progressBronz>=bronzVal)) {
			player.triggers.SetActivate(triggerBronz);
		}
	}

	public override float GetTriggerProgressMax(string triggerName) {

		if (triggerName==triggerBronz) {
			// Example: 250 km against a bronzVal of 1000 reports 0.25; values past the threshold
			// clamp to 1.
			return Mathf.Clamp01(progressBronzMax/bronzVal);
		}
		if (triggerName==triggerSilver) {
			return Mathf.Clamp01(progressSilverMax/silverVal);
		}

		if (triggerName==triggerGold) {
			return Mathf.Clamp01(progressGoldMax/goldVal);
		}

		return 0;
	}

	public override float GetTriggerProgressCur(string triggerName) {
		if (triggerName==triggerBronz) {
			return Mathf.Clamp01(progressBronz/bronzVal);
		}
		if (triggerName==triggerSilver) {
			return Mathf.Clamp01(progressSilver/silverVal);
		}

		if (triggerName==triggerGold) {
			return Mathf.Clamp01(progressGold/goldVal);
		}

		return 0;
	}

	public override void OnAngarStart() {

		if (player.triggers.IsActive(triggerGold)) {
			
		}
		if (player.triggers.IsActive(triggerSilver)) {
			
		}
		if (player.triggers.IsActive(triggerBronz)) {
			
		}
		
	}

	public override void SetSaves(ParammSaver s) {

		// If the saver is not a SeporateAchiveListParammSaver, the cast throws and the base loader
		// takes the plain values, leaving the tier counters as they were.
		try {
			var ss = (SeporateAchiveListParammSaver)s;
			progressValue = ss.progressValue;
			progressMax = ss.progressMax;
			progressBronz = ss.progressBronz;
			progressBronzMax = ss.progressBronzMax;
			progressSilver =ss. progressSilver;
			progressSilverMax = ss.progressSilverMax;
			progressGold = ss.progressGold;
			progressGoldMax = ss.progressGoldMax;

			prSaver = s as SeporateAchiveListParammSaver;
		} catch (System.Exception) {

			base.SetSaves(s);
		}



	}

	public override ParammSaver GetSaves() {
		prSaver.progressMax = progressMax;
		prSaver.progressValue = progressValue;

		prSaver.progressBronz = progressBronz;
		prSaver.progressBronzMax = progressBronzMax;
		prSaver.progressSilver = progressSilver;
		prSaver.progressSilverMax = progressSilverMax;
		prSaver.progressGold = progressGold;
		prSaver.progressGoldMax = progressGoldMax;
		return prSaver; 
	}

	public override void ResetProgress() {
		base.ResetProgress();

		progressBronz = 0;
		progressBronzMax = 0;
		progressSilver = 0;
		progressSilverMax = 0;
		progressGold = 0;
		progressGoldMax = 0;
	}
	#endregion
}
