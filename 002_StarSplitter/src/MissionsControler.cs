/*
 * Builds and maintains the column of MissionTracker rows under root. Start creates one row for
 * each watched achievement pack at its first locked tier (bronze, then silver, then gold) and one
 * for each purchased mission, stacking them 10 units apart with staggered delays. When a tracker
 * reports Done, the next tier gets a new row in the same place; with no next tier, the row leaves
 * and the rest close up. A coroutine refreshes achievement states, and completed-achievement
 * events pop up an icon that grows, flies left and is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionsControler : MonoBehaviour
{
	public Player	player;
	public GameObject		missionTrackerPrefab;
	[HideInInspector]public List<MissionTracker>	trackers;
	/// <summary>
	/// Time of the last achievement popup, used to space popups about 2 s apart.
	/// </summary>
	float nextTime;
	public GameObject comlitePrefab;
	public Transform root;
	// Use this for initialization
	void Start ()
	{	
		// Subscribed here and removed in OnDestroy, so the static publisher stops calling this
		// handler once the object is gone.
		Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += TriggerHandleEvent;
		StartCoroutine("AchivePackUpdater");
		
		// time serves as both offset and delay: the nth row (from 0) sits at y = -10n and slides
		// in after n/2 s plus 0.1 s; for example, the third row sits at -20 and starts after 1.1
		// s.
		int time = 0;
		foreach(Player.AchivePack pack in player.achives)
		{
			if(!pack.Watch)
				continue;
			// Only the lowest locked tier of a pack is tracked; a pack with all three triggers
			// active gets no row.
			if(!player.triggers.IsActive(pack.bronz.unlockTrigger))
			{
				GameObject GO = Instantiate(missionTrackerPrefab) as GameObject;
				if(GO != null)
				{
					GO.transform.parent = root;
					GO.transform.localPosition = new Vector3(-300,-time,0);
					MissionTracker tracker = GO.GetComponent<MissionTracker>();
					if(tracker != null)
					{
						tracker.player = player;
						tracker.controler = this;
						tracker.trigger = pack.bronz.unlockTrigger;
						// "/n" sequences in the localized name are replaced by spaces.
						tracker.missionName = pack.bronz.localizedName.Replace("/n"," ");
						tracker.next = pack.silver;
						tracker.Rebuild(time/20f);
						trackers.Add (tracker);
						
						time = time + 10;
					}
					else
					{
						// A prefab without MissionTracker is discarded, and time does not advance.
						Destroy(GO);
					}
				}
			}
			else if(!player.triggers.IsActive(pack.silver.unlockTrigger))
			{
				GameObject GO = Instantiate(missionTrackerPrefab) as GameObject;
				if(GO != null)
				{
					GO.transform.parent = root;
					GO.transform.localPosition = new Vector3(-300,-time,0);
					MissionTracker tracker = GO.GetComponent<MissionTracker>();
					if(tracker != null)
					{
						tracker.player = player;
						tracker.controler = this;
						tracker.trigger = pack.silver.unlockTrigger;
						tracker.missionName = pack.silver.localizedName.Replace("/n"," ");
						tracker.next = pack.gold;
						tracker.Rebuild(time/20f);
						trackers.Add (tracker);
						
						time = time + 10;
					}
					else
					{
						Destroy(GO);
					}
				}
			}
			else if(!player.triggers.IsActive(pack.gold.unlockTrigger))
			{
				GameObject GO = Instantiate(missionTrackerPrefab) as GameObject;
				if(GO != null)
				{
					GO.transform.parent = root;
					GO.transform.localPosition = new Vector3(-300,-time,0);
					MissionTracker tracker = GO.GetComponent<MissionTracker>();
					if(tracker != null)
					{
						tracker.player = player;
						tracker.controler = this;
						tracker.trigger = pack.gold.unlockTrigger;
						tracker.missionName = pack.gold.localizedName.Replace("/n"," ");
						tracker.next = null;
						tracker.Rebuild(time/20f);
						trackers.Add (tracker);
						
						time = time + 10;
					}
					else
					{
						Destroy(GO);
					}
				}
			}
		}
		
		// Purchased missions continue the same stack after the achievements, with no next tier.
		foreach(Player.Mission mission in player.missions)
		{
			if(mission.State != Player.Item.AvalibleState.Purchased)
				continue;
			{
				GameObject GO = Instantiate(missionTrackerPrefab) as GameObject;
				if(GO != null)
				{
					GO.transform.parent = root;
					GO.transform.localPosition = new Vector3(-300,-time,0);
					MissionTracker tracker = GO.GetComponent<MissionTracker>();
					if(tracker != null)
					{
						tracker.player = player;
						tracker.controler = this;
						tracker.trigger = mission.purchaseTrigger;
						tracker.missionName = mission.localizedName.Replace("/n"," ");
						tracker.next = null;
						tracker.Rebuild(time/20f);
						trackers.Add (tracker);
						
						time = time + 10;
					}
					else
					{
						Destroy(GO);
					}
				}
			}
		}
	}
	
	void OnDestroy ()
	{
		Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent -= TriggerHandleEvent;
	}
	
	/// <summary>
	/// Refreshes every tier's State through player.ChecState about every 0.03 s for as long as the
	/// coroutine runs.
	/// </summary>
	IEnumerator		 AchivePackUpdater ()
	{
		
		while(true)
		{
			foreach(Player.AchivePack pack in player.achives)
			{
				pack.bronz.State = player.ChecState(pack.bronz);
				pack.silver.State = player.ChecState(pack.silver);
				pack.gold.State = player.ChecState(pack.gold);
			}
			
			yield return new WaitForSeconds(0.03f);
		}
	}
	
	public void	Done (MissionTracker tracker)
	{
		// With a next tier, the new row takes the finished row's y and slides in after 2 s while
		// the old row leaves at once, so the stack does not shift.
		if(tracker.next != null)
		{
			GameObject GO = Instantiate(missionTrackerPrefab) as GameObject;
			if(GO != null)
			{
				GO.transform.parent = root;
				GO.transform.localPosition = new Vector3(-300,tracker.transform.localPosition.y,0);
				MissionTracker newTracker = GO.GetComponent<MissionTracker>();
				if(newTracker != null)
				{
					newTracker.player = player;
					newTracker.controler = this;
					newTracker.trigger = tracker.next.unlockTrigger;
					newTracker.missionName = tracker.next.localizedName.Replace("/n"," ");
					// The new tracker's next is found by locating tracker.next among the packs:
					// bronze leads to silver, silver to gold, and gold to nothing.
					foreach(Player.AchivePack pack in player.achives)
					{
						if(pack.bronz == tracker.next){
							newTracker.next = pack.silver;
							break;
						}
						if(pack.silver == tracker.next)
						{
							newTracker.next = pack.gold;
							break;
						}
						if(pack.gold == tracker.next)
						{
							newTracker.next = null;
							break;
						}
					
					}
					trackers.Add(newTracker);
					newTracker.Rebuild(2f);
					
					trackers.Remove (tracker);
					tracker.Remove(0f);
				}
				else
				{
					Destroy(GO);
				}
			}
		}
		else
		{
			trackers.Remove (tracker);
			tracker.Remove(0f);
			// Without a next tier, the remaining rows are restacked by list index to y = -10i
			// after 2 s, closing the gap.
			for(int i = 0; i < trackers.Count; i++)
			{
				MissionTracker remaining = trackers[i];
				if(remaining != null && remaining.gameObject != null)
				{
					iTween.MoveTo(remaining.gameObject, iTween.Hash( 
						"y", -i* 10f,
						"islocal", true,
						"time",1f,

						"delay", 2f,
						"looptype", iTween.LoopType.none,
						"easetype", iTween.EaseType.easeInOutElastic));
				}
			}
		}
	}
	
	public void TriggerHandleEvent(object sender, Player.TriggerHandlerEventArgument e)
	{
		if(e.type != Player.TriggerHandlerEventArgument.EventType.CompliteAchive)
			return;
		
   		// An exact type check, so subclasses of Player.Achive are ignored.
   		if(e.item.GetType() != typeof(Player.Achive))
			return;
		
		GameObject achive = Instantiate(comlitePrefab) as GameObject;
		if(achive == null)
			return;

		SoundKeeper.soundKeeper.PlaySound("Flight_Acheivment", achive.transform, 1.0f);
		
		if(root != null)
		{
			if(achive.transform != null)
			{
				achive.transform.parent = root;
				achive.transform.localPosition = new Vector3(8, -46, 0);
				// The prefab needs a child named icon carrying an exSprite; otherwise the popup is
				// destroyed without animating.
				Transform iconTransform = achive.transform.FindChild("icon");
				if (iconTransform == null) {
					Destroy(achive);
					return;
				}
				exSprite icon = iconTransform.GetComponent<exSprite>();
				if(icon == null)
				{
					Destroy(achive);
					return;
				}
				icon.SetSprite(e.item.atlas, e.item.atlas.GetIndexByName(e.item.textureName));
				icon.ForceUpdateMesh(icon.meshFilter.mesh);
				
				achive.transform.localScale = Vector3.zero;
				
				// Spaces popups: if the last one was raised 0.5 s ago, this one waits 1.5 s, and
				// after 2 s or more it starts at once. nextTime records the call time, not the
				// moment the delayed popup appears.
				float delay = Mathf.Max(0, 2.0f - (Time.time - nextTime));
				nextTime = Time.time;
				// Grows to half size over 1 s; then, at delay + 1.5 s, it grows to 3 while moving
				// to x -50, and Des on this controller destroys it.
				iTween.ScaleTo(achive.gameObject, iTween.Hash( 
					"scale", new Vector3(0.5f,0.5f,0.5f),
					"islocal", true,
					"time", 1f,
					"delay", delay,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.spring));
				
				iTween.ScaleTo(achive.gameObject, iTween.Hash( 
					"scale", new Vector3(3,3,3),
					"islocal", true,
					"time",0.5f,
					"delay", delay + 1.5f,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.linear));
				
				iTween.MoveTo(achive.gameObject, iTween.Hash( 
					"x", -50,
					"islocal", true,
					"time",0.5f,
					"delay", delay + 1.5f,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.linear,
					"oncomplete", "Des",
					"oncompletetarget", gameObject,
					"oncompleteparams", achive));
			}
		}
		else
		{
			Destroy(achive);
			return;
		}
	}
	
	/// <summary>
	/// Receives the popup through oncompleteparams.
	/// </summary>
	void Des (GameObject go)
	{
		Destroy(go);
	}
}
