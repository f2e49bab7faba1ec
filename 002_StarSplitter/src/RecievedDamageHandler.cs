using UnityEngine;

/// <summary>
/// Damage taken this flight; progressMax keeps the most taken in one flight.
/// </summary>
public class RecievedDamageHandler:TriggerHandler {

	public override void OnGameStart() {
		progressValue = 0;
	}

	public override void OnGetDamag(GameDamager damager,float count) {
		progressValue += count;
		progressMax = Mathf.Max(progressMax,progressValue);
	}
}
