/*
 * Counts passes through the zone named zomeName, either as whole passes or as kilometres flown
 * inside it, while the zoom stays between minSpeed/100 and maxSpeed/100. Zone events are
 * subscribed at game start and unsubscribed at game end. Zoned sets inZone and inSpeed as the
 * player's ship enters or leaves the zone, and OnGameUpdate reads them.
 */
using System;
using UnityEngine;

public class THMExploration:TriggerHandlerMission {

	public string zomeName;
	public float maxSpeed = 100;
	public float minSpeed;

	bool inZone;
	bool inSpeed;

	public ValueType valueType;
	public enum ValueType {
		Count,
		KM
	}

	public override void OnGameStart() {
		TriggerZone.publesher.RaiseTriggerZonelerEvent += Zoned;

		switch (cycle) {
			case Cycle.All:
				break;
			case Cycle.OneSesion:
				progressValue = 0;
				break;
		}

	}

	public override void OnGameUpdate() {
		if (!inZone)
			return;

		switch (valueType) {
			case ValueType.Count:
				if (inSpeed) {
					// Example: maxSpeed 100 and minSpeed 50 allow a zoom of 0.5 to 1.0; leaving
					// that range outside pause spoils the current pass, even though the ship stays
					// in the zone.
					if (Zoomer.zoom>maxSpeed/100||Zoomer.zoom<minSpeed/100)
						if (!GameGlodal.Pause) {
							inSpeed = false;
							return;
						}
				}
				break;
			case ValueType.KM:

				if (Zoomer.zoom>maxSpeed/100||Zoomer.zoom<minSpeed/100)
					if (!GameGlodal.Pause) {
						progressValue = 0;
						return;
					}

				var speed = ShipCamerControll.Speed;
				progressValue = progressValue+Tic.KMFromUnit(speed);
				progressMax = Mathf.Max(progressMax,progressValue);

				CheckTrigger();
				break;
		}
	}

	public override void OnGameEnd() {
		TriggerZone.publesher.RaiseTriggerZonelerEvent -= Zoned;
	}

	void Zoned(object sender,TriggerZoneEventArgument e) {

		if (e.zoneName!=zomeName)
			return;

		if (e.damager.side==GameDamager.ConflictSide.Player
			&&e.damager.cObj==GameDamager.ConflictObject.Obj) {

			if (e.damager.dead) {
				inSpeed = false;
				inZone = false;
			}

			switch (e.state) {
				case TriggerZoneEventArgument.State.In:
					inSpeed = true;
					inZone = true;
					break;
				case TriggerZoneEventArgument.State.Out:

					switch (valueType) {
						case ValueType.Count:
							// A pass counts on exit only if the speed stayed in range from entry.
							if(inSpeed) {
								progressValue++;
								progressMax = Mathf.Max(progressMax,progressValue);
								CheckTrigger();
							}

							break;
						case ValueType.KM:

							break;
						default:
							throw new ArgumentOutOfRangeException();
					}


					inSpeed = false;
					inZone = false;
					break;
			}
		}
	}
}
