using UnityEngine;

/// <summary>
/// A mission's handler: sets its trigger (the mission's purchaseTrigger) when progressValue reaches
/// goal. Inactive until the mission is accepted; OneSesion subclasses clear progress themselves.
/// </summary>
public class TriggerHandlerMission:TriggerHandler {

	public Cycle cycle;
	public string trigger = string.Empty;
	public float goal = 1;

	public TriggerHandlerMission() {
		active = false;
	}

	protected void CheckTrigger() {
		if (!player.triggers.IsActive(trigger)&&progressValue>=goal)
			player.triggers.SetActivate(trigger);
	}

	public override float GetTriggerProgressMax(string tr) {
		return tr==trigger ? Mathf.Clamp01(progressMax/goal) : 0;
	}

	public override float GetTriggerProgressCur(string tr) {
		return tr==trigger ? Mathf.Clamp01(progressValue/goal) : 0;
	}
}
