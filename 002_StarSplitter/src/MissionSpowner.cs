/*
 * Picks and settles missions for a Player. GetMission offers the available on-sale mission with
 * the highest cost its author's reputation covers, breaks ties by the author's reputation and then
 * at random, and applies chanceToBorn, retrying through the used exclusion list. StartMission
 * marks a mission Purchased and activates its trigger handler, and GetCompliteMission finds a
 * purchased mission whose trigger is active. EndMission marks it Equiped, pays the award and
 * applies reputation changes. Once every mission is Equiped, GetMission puts them all back on sale
 * with their triggers reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionSpowner 
{
	private readonly 		Player	player;
	/// <summary>
	/// Missions that lost the chance roll in the current search; cleared on a hit or when no
	/// candidate remains.
	/// </summary>
	protected List<Player.Mission>	used = new List<Player.Mission>();
	
	public 	MissionSpowner (Player player)
	{
		this.player = player;
	}
	
	public		void		StartMission (Player.Mission mission)
	{
		mission.State = Player.Item.AvalibleState.Purchased;
		player.triggers.SetActiveHandler(mission.purchaseTrigger, true);
	}
	
	public		void		EndMission (Player.Mission mission)
	{
		mission.State = Player.Item.AvalibleState.Equiped;
		player.triggers.SetActiveHandler(mission.purchaseTrigger, false);
		// The award is added to PT and the publisher is told of completion. Each respect's points,
		// positive or negative, are then added to its vendor, and a MissionComplete analytics
		// event carries the mission name.
		player.PT += mission.award;
		Player.triggerHandlerPublesher.CopliteMission(mission);
		foreach(Player.Mission.Respect respect in mission.respects)
		{
			respect.vendor.reputation += respect.points;
		}
		
		Hashtable parameters = new Hashtable();
		parameters.Add("Name", mission.name);
		Flurry.DoEvent("MissionComplete", parameters);
	}
	
	public		void		DeclineMission (Player.Mission mission)
	{
		// Declining takes back only positive respects; for example, +3 and -2 reduce the first
		// vendor by 3 and leave the second unchanged.
		foreach(Player.Mission.Respect respect in mission.respects)
		{
			if(respect.points > 0)
			{
				respect.vendor.reputation -= respect.points;
			}
		}
	}
	
	public		bool		HasSlot
	{
		get
		{
			int count = player.missions.Count(mission => mission.State == Player.Item.AvalibleState.Purchased);
			// Allows at most three purchased missions at once.
			return count < 3;
		}
	}
	
	public		Player.Mission		GetMission ()
	{
		// All returns true on an empty list, so with no missions the reset loop just runs over
		// nothing.
		if(player.missions.All(mission => mission.State == Player.Item.AvalibleState.Equiped))
		{
			foreach(Player.Mission mission in player.missions)
			{
				if(mission == null)
					continue;
				mission.State = Player.Item.AvalibleState.OnSale;
				player.triggers.ResetHandler(mission.purchaseTrigger);
			}
		}
		
		Player.Mission resaut = null;
		List<Player.Mission>			pickedUp = new List<Player.Mission>();
		foreach(Player.Mission mission in player.missions)
		{
			if(mission == null)
				continue;
			if(!mission.avaleble)
				continue;
			if(mission.State != Player.Item.AvalibleState.OnSale)
				continue;
			if(used.Contains(mission))
				continue;
			
			// A mission qualifies when costPoints does not exceed its author's reputation. A
			// costlier qualifying mission replaces the candidates, and an equal cost joins them;
			// for example, costs 2, 5 and 5 with reputation 6 leave both 5s in pickedUp.
			if(resaut == null)
			{
				if(mission.costPoints <= mission.author.reputation)
				{
					resaut = mission;
					pickedUp.Add (mission);
				}
			}
			else
			{
				if(mission.costPoints >= resaut.costPoints)
				{
					if(mission.costPoints <= mission.author.reputation)
					{
						if(mission.costPoints == resaut.costPoints)
						{
							pickedUp.Add (mission);
						}
						else
						{
							pickedUp.Clear();
							pickedUp.Add (mission);
						}
						resaut = mission;
					}
				}
			}
		}
		
		// Among equal-cost candidates, the author with the highest reputation wins. Equal
		// reputations stay together, and Random.Range, whose int upper bound is exclusive, picks
		// one of them.
		if(pickedUp.Count > 1)
		{
			resaut = null;
			List<Player.Mission> lastPickedUp = new List<Player.Mission>();
			foreach(Player.Mission mission in pickedUp)
			{
				if(resaut == null)
				{
					resaut = mission;
					lastPickedUp.Add (mission);
				}
				else
				{
					if(mission.author.reputation >= resaut.author.reputation)
					{	
						if(mission.author.reputation == resaut.author.reputation)
						{
							lastPickedUp.Add(mission);
						}
						else
						{
							lastPickedUp.Clear();
							lastPickedUp.Add(mission);
						}
						resaut = mission;
					}
				}
			}
			if(lastPickedUp.Count > 1)
			{
				int index = UnityEngine.Random.Range(0, lastPickedUp.Count);
				resaut = lastPickedUp[index];
			}
		}
		
		// With no candidate, the exclusions reset and null tells the caller that nothing is
		// offered.
		if(resaut == null)
		{
			used.Clear();
			return null;
		}
		
		// A roll of 0 to 99 is compared with chanceToBorn. A value of 30 accepts about 30% of the
		// time. On a miss, the mission is excluded and the search repeats. Each miss removes one
		// candidate, so it ends with null at worst. A hit, or that null, clears the exclusions.
		int roll = UnityEngine.Random.Range(0, 100);
		if(roll < resaut.chanceToBorn)
		{
			used.Clear();
		}
		else
		{
			used.Add(resaut);
			resaut = GetMission();
		}
		
		return resaut;
	}
	
	public		Player.Mission	GetCompliteMission ()
	{
		foreach(Player.Mission mission in player.missions)
		{
			// Returns the first match in list order; any other finished mission waits for a later
			// call.
			if(mission.State != Player.Item.AvalibleState.Purchased)
				continue;
			if(player.triggers.IsActive(mission.purchaseTrigger))
			{
				return mission;
			}
		}
		
		return null;
	}
	
	public		void		SetReputation ()
	{
		// Each vendor gains one reputation point.
		foreach(Player.Vendor vend in player.vendors)
		{
			vend.reputation ++;
		}
	}
}
