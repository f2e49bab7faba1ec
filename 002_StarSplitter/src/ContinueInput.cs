using UnityEngine;

/// <summary>
/// Continue on the end-of-flight results: on to the missions' settling.
/// </summary>
public class ContinueInput : ButtonFeedbackInput
{
	public MissionFlightController controller;

	protected override void DoIt()
	{
		FeedbackOn();
	}

	protected override void StopIt()
	{
		FeedbackOff();
		if (controller != null)
		{
			controller.SetReputation();
			controller.MissionCompletionCheck();
		}
	}
}
