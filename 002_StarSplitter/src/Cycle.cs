/// <summary>
/// How long a mission's progress lasts: for all flights, or one session only.
/// </summary>
public enum Cycle {
	All,
	OneSesion
}
