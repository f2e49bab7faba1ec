using UnityEngine;

/// <summary>
/// The rocket button's next / previous arrow: step +1 or -1 through the armed weapons.
/// </summary>
public class RocketSwitchInput : ButtonFeedbackInput
{
	public ShotInputRocket rocket;
	public int step = 1;

	protected override void DoIt()
	{
		FeedbackOn();
	}

	protected override void StopIt()
	{
		if (rocket != null)
			rocket.Change(step);
		FeedbackOff();
	}
}
