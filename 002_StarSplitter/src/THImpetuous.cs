/*
 * Accumulates kilometres flown while the zoom stays at Zoomer.maxZooming, and keeps the best run
 * in progressMax. Outside pause, dropping below that zoom resets the run; while paused, distance
 * still adds at any zoom.
 */
using UnityEngine;

public class THImpetuous:TriggerHandlerAchive {

	public override void OnGameStart() {
		progressValue = 0;
	}

	public override void OnGameUpdate() {

		if (player.triggers.IsActive(triggerGold)
			&& player.triggers.IsActive(triggerSilver)
			&& player.triggers.IsActive(triggerBronz))
			return;

		if (Zoomer.zoom < Zoomer.maxZooming && !GameGlodal.Pause) {
			progressValue = 0;
			return;
		}

		var speed = ShipCamerControll.Speed;
		progressValue = progressValue + Tic.KMFromUnit(speed);
		progressMax = Mathf.Max(progressMax,progressValue);

		CheckTriggers();
	}

}
