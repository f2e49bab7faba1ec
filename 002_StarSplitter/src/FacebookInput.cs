using UnityEngine;
using System.Collections;

/// <summary>
/// Share on the end-of-flight results: posts the distance reached through the Facebook connector.
/// </summary>
public class FacebookInput : ButtonFeedbackInput
{
	public TriggerHandlerLeaderBoard km;

	protected override void DoIt()
	{
		FeedbackOn();
	}

	protected override void StopIt()
	{
		var map = new Hashtable();
		map.Add("message", "I've just reached " + (km != null ? km.progressValue.ToString("0") : "0") + " km");
		map.Add("link", "http://bit.ly/Nc1bJQ");
		FacebookConector.PostMessage(gameObject, "OnPosted", map);
		FeedbackOff();
		Flurry.DoEvent("FacebookButton", new Hashtable());
	}
}
