/*
 * Drives the mission dialogs shown after a flight. MissionCompletionCheck first asks the spawner
 * for a purchased mission whose trigger is active and shows the completion popup; otherwise it
 * asks for a new offer. If there is no offer, or three missions are already purchased, it opens
 * the rate dialog after a short timer once the saved flight count reaches 5, or else unpauses and
 * loads scene index 1. Accept, Decline and End pass currentMission to the spawner, so they act on
 * whichever mission the last check or offer stored.
 */
using System.Linq;
using UnityEngine;

public class MissionFlightController : MonoBehaviour
{
	public Player					player;
	public MissionSpowner			spawner;
	public		GameObject			missionPopUp;
	public		GameObject			missionCompletePopUp;
	public 		GameObject 			endOfFlightPopup;
	[HideInInspector]public 		GameObject 	popup;
	
	public Player.Mission		currentMission;
	public GameObject			rateMyAppDialog;

	// Use this for initialization
	void Start ()
	{
		// Built from player at Start, so every spawner call below needs Start to have run first.
		spawner = new MissionSpowner(player);
	}
	
	
	public void MissionCompletionCheck ()
	{
		// A non-null result is a purchased mission whose trigger is active; storing it lets
		// EndMission settle that same mission later.
		currentMission = spawner.GetCompliteMission();
		if(currentMission != null){
			ShowComplete (currentMission);
		} else {
			GetNewMission();
		}
	}
	
	public void		GetNewMission ()
	{
		currentMission = spawner.GetMission();
		// An offer is shown only while fewer than three missions are purchased.
		if(currentMission != null && spawner.HasSlot){
			ShowPopup (currentMission);
		} else {
			// If the rate dialog is not due, the pause flag is cleared before leaving for scene
			// index 1.
			if(!ShowRateMyAppPopup()){
				GameGlodal.Pause = false;
				Application.LoadLevel(1);
			}
		}
	}
	
	public void		ShowPopup (Player.Mission mission)
	{
		if(mission != null){
			// Overwrites popup, so only the latest instance is reachable by HidePopup and
			// DestroyIt.
			popup = Instantiate (missionPopUp) as GameObject;
			if(popup != null){
				MissionPopUp popUp = popup.GetComponent<MissionPopUp>();
				popUp.Show (mission);
			}
		}
	}
	
	public void		ShowComplete (Player.Mission mission)
	{
		if(mission != null){
			// Offer and completion popups share the MissionPopUp component; the prefab's type
			// field decides how respects are drawn.
			popup = Instantiate (missionCompletePopUp) as GameObject;
			if(popup != null){
				MissionPopUp popUp = popup.GetComponent<MissionPopUp>();
				popUp.Show (mission);
			}
		}
	}
	
	public void		AcceptMission ()
	{
		spawner.StartMission(currentMission);
	}
	
	public void 	DeclineMission ()
	{
		spawner.DeclineMission(currentMission);
	}
	
	public void		EndMission ()
	{
		spawner.EndMission(currentMission);
	}
	
	public void		HidePopup ()
	{
		if(popup == null)
			return;
		// Collapses the width to zero over 0.3 s, ignoring time scale so it plays while paused;
		// DestroyIt on this object then removes the popup.
		iTween.ScaleTo(popup, iTween.Hash(
												"scale", new Vector3(0, 4, 1), 
											"time", 0.3f,
											"looptype", iTween.LoopType.none,
											"easetype", iTween.EaseType.easeInBack,
											"oncompletetarget", gameObject,
											"oncomplete", "DestroyIt",
										    "ignoretimescale",true));
	}
	
	public bool ShowRateMyAppPopup()
	{
		// FlightCount defaults to 0. For example, 4 returns false; 5 or more schedules Next
		// through a 0.1 s dummy tween whose Wait update does nothing.
		if(PlayerPrefs.GetInt("FlightCount", 0) >= 5)
		{
			iTween.ValueTo(gameObject, iTween.Hash(	"from", 0, 
													"to", 1,
													"time", 0.1f, 
													"onupdate", "Wait", 
													"oncomplete", "Next",
										    		"ignoretimescale",true));
			return true;
		}
		return false;
	}
	
	void DestroyIt ()
	{
		if(popup == null)
			return;
		Destroy(popup);
	}
	
	public void SetReputation()
	{
		spawner.SetReputation();
	}
	
	public void Next ()
	{
		popup = Instantiate (rateMyAppDialog) as GameObject;
		if(popup != null)
		{
			// Starts squashed to (0,4,1), the same shape HidePopup ends on, then scales to full
			// size.
			popup.transform.localScale = new Vector3(0, 4, 1);
			iTween.ScaleTo(popup, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInBack,"ignoretimescale",true));
		}
		else
		{
			// If the dialog prefab fails to instantiate, this falls back to leaving for scene
			// index 1, as GetNewMission does.
			GameGlodal.Pause = false;
			Application.LoadLevel(1);
		}
	}
	
	public void Wait ()
	{
		
	}
}
