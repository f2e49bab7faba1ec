using System;
using UnityEngine;

/// <summary>
/// A trigger collider named as a zone: a damager entering or leaving it is published as In/Out.
/// </summary>
public class TriggerZone:MonoBehaviour {

	public class Publesher {
		public event EventHandler<TriggerZoneEventArgument> RaiseTriggerZonelerEvent;

		public void Raise(object sender,TriggerZoneEventArgument e) {
			if (RaiseTriggerZonelerEvent!=null)
				RaiseTriggerZonelerEvent(sender,e);
		}
	}

	public static Publesher publesher = new Publesher();

	void OnTriggerEnter(Collider other) {
		Publish(other,TriggerZoneEventArgument.State.In);
	}

	void OnTriggerExit(Collider other) {
		Publish(other,TriggerZoneEventArgument.State.Out);
	}

	void Publish(Collider other,TriggerZoneEventArgument.State state) {
		var damager = other.GetComponent<GameDamager>();
		if (damager==null)
			return;

		publesher.Raise(this,new TriggerZoneEventArgument {zoneName = name,damager = damager,state = state});
	}
}
