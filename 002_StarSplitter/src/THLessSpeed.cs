/*
 * Accumulates kilometres flown while the zoom stays at Zoomer.minZooming, and keeps the best run
 * in progressMax. Outside pause, rising above that zoom resets the run.
 */
using UnityEngine;

public class THLessSpeed:TriggerHandlerAchive {

	public override void OnGameStart() {
		progressValue = 0;
	}

	public override void OnGameUpdate() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (Zoomer.zoom > Zoomer.minZooming && !GameGlodal.Pause) {
			progressValue = 0;
			return;
		}

		var speed = ShipCamerControll.Speed;
		progressValue = progressValue + Tic.KMFromUnit(speed);
		progressMax = Mathf.Max(progressMax,progressValue);

		CheckTriggers();
	}

}
