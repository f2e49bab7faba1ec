/*
 * A mission slot icon. Show fills the name, progress and icon, then springs the slot open after a
 * delay; Hide squashes it and destroys it. StopIt, the IconInput hook, hands the stored mission to
 * universeGuiShower to open its popup.
 */
using System;
using UnityEngine;

public class MissionSlot : IconInput
{
	public	exSpriteFont		MissionName;
	public	exSpriteFont		MissionProgress;
	public	exSprite			MissionIcon;
	
	[HideInInspector]public		Player.Mission		missionToOut;
	/// <summary>
	/// Must be set before Show, which copies it into MissionProgress.
	/// </summary>
	[HideInInspector]public		string		progress;
	public 		UniverseGuiShower 	universeGuiShower;
	
	public void		Show (Player.Mission theMission, float delay)
	{
		missionToOut = theMission;	
		if(theMission.localizedName.Length >= 12)
		{
			// Names of 12 or more characters are split on whitespace (an empty separator array
			// means whitespace) into at most three parts, with the third part holding the rest.
			string[] parts = theMission.localizedName.Split(new char[0], 3);
			string strToDisplay  = string.Empty;
			// Three parts become three lines; for example, "Escort the cargo ship home" gives
			// "Escort", "the" and "cargo ship home".
			if(parts.Length == 3)
			{
				for(int i = 0; i < 2; i++)
				{
					strToDisplay = strToDisplay + parts[i] + '\n';
				}
				strToDisplay = strToDisplay + parts[2];
			}
			if(parts.Length > 3)
			{
				for(int i = 0; i < 2; i++)
				{
					strToDisplay = strToDisplay + parts[i] + '\n';
				}
				strToDisplay = strToDisplay + parts[2];
				strToDisplay = strToDisplay + parts[3];
			}
			if(parts.Length < 3)
			{
				// Two parts become two lines, and a single long word stays whole.
				strToDisplay = parts.Length > 1 ? parts[0] + '\n' + parts[1] : parts[0];
			}
			MissionName.text = strToDisplay;
		}
		else 
		{
			MissionName.text = theMission.localizedName;
		}
		MissionProgress.text = progress;
		
		if(theMission.atlas != null)
		{
			MissionIcon.SetSprite(theMission.atlas, theMission.atlas.GetIndexByName(theMission.textureName));
			MissionIcon.ForceUpdateMesh(MissionIcon.meshFilter.mesh);
		}
		// Collapsed vertically before the delayed spring; unlike the popups, these tweens follow
		// time scale.
		transform.localScale = new Vector3(1,0,1);
		iTween.ScaleTo(gameObject, iTween.Hash(	"name", "Scale",
			"scale", new Vector3(1,1,1), 
												  "time", 0.3f,
												  "delay", delay,
												  "looptype", iTween.LoopType.none,
												  "easetype", iTween.EaseType.spring));
	}
	
	public void		Hide ()
	{
		// Scales to zero height in 0.2 s, then DestroyIt on this object removes it.
		iTween.ScaleTo(gameObject, iTween.Hash(	"name", "unScale",
			"scale", new Vector3(1,0,1), 
			"time", 0.2f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "DestroyIt"));
	}
	
	void	DestroyIt ()
	{
		if(gameObject != null)
		{
			Destroy(gameObject);
		}
	}
	
	protected override void		DoIt ()
	{
	}
	
	protected override void		StopIt ()
	{
		if(universeGuiShower != null)
		{
			universeGuiShower.ShowMissionPopup(missionToOut);
		}
	}
}
