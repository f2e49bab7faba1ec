/*
 * Carries one zone crossing: zone name, damager, and direction.
 */
using System;

public class TriggerZoneEventArgument:EventArgs {

	public enum State {
		In,
		Out
	}

	public string zoneName;
	public GameDamager damager;
	public State state;
}
