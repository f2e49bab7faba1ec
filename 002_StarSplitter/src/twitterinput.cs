/*
 * Prepares a tweet about the distance reached and the current constellation, and opens it on
 * release.
 */
using UnityEngine;
using System.Collections;

public class TwitterInput : ButtonFeedbackInput
{
	public TriggerHandlerLeaderBoard km;
	
	string distance;
	string universe;
	
	public override void Start ()
	{
		base.Start ();
		// Both values are read once in Start, so km must be assigned and hold its progress by
		// then; a curUniverse outside 0–2 gives Unknown.
		distance = km.progressValue.ToString("0");
		int curUni = PlayerPrefs.GetInt("curUniverse",0);
		switch(curUni)
		{
		case 0:	universe = "Charybdis Constellation"; break;
		case 1:	universe = "Echidna Constellation"; break;
		case 2:	universe = "Tiphon Constellation"; break;
		default:	universe = "Unknown"; break;
		}
	}
	protected override void DoIt()
	{
		FeedbackOn();
	}
	
	protected override void StopIt()
	{
		Application.OpenURL("http://twitter.com/intent/tweet?text="+
			"I've just reached "
			+distance+
			" km in universe "+
			universe + " http://bit.ly/Nc1bJQ "
			+"&hashtags=starsplitter");
		FeedbackOff();
		Flurry.DoEvent("TwitterButton", new Hashtable());

	}
}
