/*
 * Turns one running value into three tier triggers and three tier fractions. CheckTriggers
 * activates each tier whose threshold the value has reached. TierProgress divides a value by the
 * named tier's threshold.
 */
using UnityEngine;

/// <summary>
/// Three-tier achievement: each tier's trigger is set when progressValue reaches its value.
/// The default values 1, 2, 3 are THIronclad's tier count.
/// </summary>
public class TriggerHandlerAchive:TriggerHandler {

	public string triggerBronz = string.Empty;
	public string triggerSilver = string.Empty;
	public string triggerGold = string.Empty;

	public float bronzVal = 1;
	public float silverVal = 2;
	public float goldVal = 3;

	/// <summary>
	/// Each tier is tested on its own, so a jump from 0 to 3 sets all three in one call; tiers
	/// already active are skipped.
	/// </summary>
	protected void CheckTriggers() {
		if (!player.triggers.IsActive(triggerGold)&&progressValue>=goldVal)
			player.triggers.SetActivate(triggerGold);
		if (!player.triggers.IsActive(triggerSilver)&&progressValue>=silverVal)
			player.triggers.SetActivate(triggerSilver);
		if (!player.triggers.IsActive(triggerBronz)&&progressValue>=bronzVal)
			player.triggers.SetActivate(triggerBronz);
	}

	public override float GetTriggerProgressMax(string tr) {
		return TierProgress(progressMax,tr);
	}

	public override float GetTriggerProgressCur(string tr) {
		return TierProgress(progressValue,tr);
	}

	/// <summary>
	/// With a value of 1.5 this gives bronze 1, silver 0.75 and gold 0.5. An unknown name gives 0.
	/// Equal names, such as the empty defaults, match bronze first.
	/// </summary>
	float TierProgress(float value,string tr) {
		if (tr==triggerBronz)
			return Mathf.Clamp01(value/bronzVal);
		if (tr==triggerSilver)
			return Mathf.Clamp01(value/silverVal);
		if (tr==triggerGold)
			return Mathf.Clamp01(value/goldVal);
		return 0;
	}
}
