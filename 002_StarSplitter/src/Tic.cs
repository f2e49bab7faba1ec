using UnityEngine;

/// <summary>
/// World units: a tic is one spawn section of the flight and one km; SecUnit is the distance a
/// second at full zoom.
/// </summary>
public static class Tic {

	public static float ticUnit = 1000f;
	public static float SecUnit = 200f;

	public static float KMFromUnit(float unit) {
		return unit/ticUnit;
	}

	public static int TicFromUnit(float unit) {
		return Mathf.FloorToInt(unit/ticUnit);
	}

	public static float UnitFromTic(float tic) {
		return tic*ticUnit;
	}
}
