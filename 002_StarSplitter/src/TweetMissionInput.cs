/*
 * On release, logs a Twitter button event and opens a tweet composer with the completed mission's
 * name and a hashtag.
 */
using UnityEngine;
using System.Collections;

public class TweetMissionInput : ButtonFeedbackInput
{
	public MissionPopUp missionPopUpScript;
	
	protected override void DoIt()
	{
		FeedbackOn();
	}
	
	protected override void StopIt()
	{
		FeedbackOff();
		Flurry.DoEvent("TwitterButton", new Hashtable());
		// Each '#' in the mission name becomes '?' so it isn't read as a fragment marker that
		// would cut off the rest of the query.
		Application.OpenURL("http://twitter.com/intent/tweet?text="+
			"I've just completed a mission " 
			+ missionPopUpScript.miss.name.Replace("#","?")
			+ " http://bit.ly/Nc1bJQ"
			+ "&hashtags=starsplitter");
	}
}
