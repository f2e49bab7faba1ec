/*
 * Carries the new pause state when GameGlodal's pause flag changes.
 */
using System;

public class PauseEventArgs : EventArgs
{
	public bool Pause { get; private set; }

	public PauseEventArgs(bool pause) { Pause = pause; }
}
