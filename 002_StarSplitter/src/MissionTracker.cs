/*
 * A tracker row for one trigger. Rebuild shows the name and, if the trigger is still inactive,
 * slides the row in and starts tracking. Update then sizes two clips from the trigger's progress
 * until the trigger turns active, when it plays a sound and reports to controler.Done once. Remove
 * slides the row out and destroys it.
 */
using UnityEngine;

public class MissionTracker : MonoBehaviour
{
	[HideInInspector]public Player player;
	public string		trigger = string.Empty;
	public exSoftClip	maxClip;
	public exSoftClip	progressClip;
	public 	exSpriteFont	missionNameFont;
	public 	bool			tracked;
	public 	string			missionName = string.Empty;
	[HideInInspector]public MissionsControler	controler;
	[HideInInspector]public Player.Achive		next;
	
	// Use this for initialization
	void Start ()
	{	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(player == null)
			return;
		
		if(!tracked)
			return;
		
		if(player.triggers.IsActive(trigger))
		{
			SoundKeeper.soundKeeper.PlaySound("Flight_Mission", transform, 1.0f);
			// tracked is cleared before Done so the sound and report happen only once.
			tracked = false;
			Done();
		}
		else
		{
			float max = player.triggers.GetProgressMax(trigger);
			float cur = player.triggers.GetProgressCur(trigger);
			
			// Widths are the progress values times 100; for example, max 1 and current 0.4 give
			// widths of 100 and 40.
			maxClip.width = max * 100f;
			progressClip.width = cur* 100f;
		}
	}
	
	public void Rebuild (float delay)
	{
		missionNameFont.text = missionName;
		// An already active trigger is reported at once, without sliding in.
		if(!player.triggers.IsActive(trigger))
		{
			tracked = true;
			iTween.MoveTo(gameObject, iTween.Hash( "x", 0,
												"islocal", true,
												  "time",2f,
												  "delay", delay + 0.1f,
												  "looptype", iTween.LoopType.none,
												  "easetype", iTween.EaseType.easeOutElastic));
		
		}
		else
		{
			tracked = false;
			Done();
		}
	}
	
	void Done ()
	{
		controler.Done(this);
	}
	
	public void Remove (float delay)
	{
		iTween.MoveTo(gameObject, iTween.Hash( "x", -300,
												"islocal", true,
												  "time",2f,
												  "delay", delay + 0.1f,
												  "oncomplete", "Destr",
												  "looptype", iTween.LoopType.none,
												  "easetype", iTween.EaseType.easeInElastic));
	}
	
	void Destr ()
	{
		Destroy(gameObject);
	}
}
