using System;
using UnityEngine;

/// <summary>
/// State shared across scenes: the pause flag, a clock that runs only while unpaused, the ship
/// chosen in the hangar and the store's open category.
/// </summary>
public static class GameGlodal
{
	static bool pause;
	static float pausedAt, pausedTotal;

	public static event EventHandler<PauseEventArgs> PauseEvent;

	public static bool Pause
	{
		get { return pause; }
		set
		{
			if (pause == value)
				return;
			pause = value;
			if (value)
				pausedAt = Time.time;
			else
				pausedTotal += Time.time - pausedAt;
			if (PauseEvent != null)
				PauseEvent(null, new PauseEventArgs(value));
		}
	}

	/// <summary>Seconds of unpaused play.</summary>
	public static float GameTime
	{
		get { return (pause ? pausedAt : Time.time) - pausedTotal; }
	}

	public static GameObject selectedShip;

	public static StoreControler.ShowType StorCurentType = StoreControler.ShowType.Weapons;
}
