/*
 * Fills and animates a mission popup from a Player.Mission. Awake caches the four faction labels
 * from localization. Show stores the mission, draws it and runs a delayed spring-in, and Start
 * places each IconShower button at a fixed world height. Draw sets the mission and vendor icons
 * and the texts. Depending on type, it then writes either the signed respect change for each of
 * four factions, or, for a completed mission, the first positive respect together with its faction
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionPopUp : MonoBehaviour {
	public List<IconShower>			inter;
	public PopupType				type;
	public Player.Mission			miss;
	public Player					player;
	public LocalizationContent  localizationContent;
	public		exSprite			missionIcon;
	public		exSprite			vendorIcon;
	public exSpriteFont			descr;
	public exSpriteFont			rew;
	public exSpriteFont			missName;
	public exSpriteFont			completeDescription;
	public exSpriteFont			respectSS;
	public exSpriteFont			respectCor;
	public exSpriteFont			respectEarth;
	public exSpriteFont			respectRebels;
	public exSprite				vendSS;
	public exSprite				vendCor;
	public exSprite				vendEarth;
	public exSprite				vendRebels;
	public exSpriteFont			vendorname;
	private string				starsplittersText;
	private string				scienceCorpText;
	private string				earthEmpireText;
	private string				rebelAllianceText;
	/// <summary>
	/// World-space y of the button row; Start turns it into a fraction of the screen height.
	/// </summary>
	public	float				yButtonPos	= -64;
	
	public enum PopupType
	{
		TakeMission,
		CompliteMission
	}
	
	// Use this for initialization
	void Start () 
	{
		foreach(IconShower inte in inter)
		{
			if(inte != null)
			{
				Vector3 buttonWorldPos = new Vector3(0, yButtonPos, 0);
				// The world point is projected through the main camera and divided by
				// Screen.height, giving a 0–1 height; for example, screen y 160 on a 640-pixel
				// screen gives 0.25.
				Vector3 buttonScreenPos = Camera.mainCamera.WorldToScreenPoint(buttonWorldPos);
				float y = buttonScreenPos.y / Screen.height;
				// Show and hide positions both get this height.
				inte.showPos.y = y;
				inte.hidePos.y = y;
				inte.Show();
			}
		}
	}
	
	 void Awake()
	{
		ButtonsInfo info = null;
		if(localizationContent != null)
		{
			info = localizationContent.GetButtonsInfo();
		}
		// Without localization content or button info, the four faction name fields stay unset.
		if(info == null) return;
		starsplittersText = info.starsplittersText;
		scienceCorpText   = info.scienceCorpText;
		earthEmpireText   = info.earthEmpireText;
		rebelAllianceText = info.rebelAllianceText;
	}
	
	public void 	Show (Player.Mission mission)
	{
		miss = mission;
		// A null mission is stored, but nothing is drawn or animated.
		if(mission == null)
		{
			return;
		}
		Draw();
		// Starts collapsed. A 0.3 s delay tween, whose Wait update is empty, runs first, then
		// ScaleIn springs the popup to full size.
		transform.localScale = new Vector3(4,0,1);
		iTween.ValueTo(gameObject, iTween.Hash(	"from", 0, 
													"to", 1,
													"onupdate", "Wait", 
													"oncomplete", "ScaleIn",
													"time", 0.3f,
												    "ignoretimescale",true));
	}
	
	void Wait ()
	{
	}
	
	/// <summary>
	/// Springs from the collapsed (4,0,1) to (1,1,1) with an overshooting ease, ignoring time scale
	/// so it plays while paused.
	/// </summary>
	void ScaleIn ()
	{
		iTween.ScaleTo(gameObject, iTween.Hash(	"scale", new Vector3(1,1,1), 
											"time", 0.3f,
											"looptype", iTween.LoopType.none,
											"easetype", iTween.EaseType.easeOutBack,
						    					 "ignoretimescale",true));
	}
	
	public		void		DestroyIt ()
	{
		Destroy(gameObject);
	}
	
	private void	Draw ()
	{
		if(miss == null) return;
		if(miss.atlas != null)
		{
			missionIcon.SetSprite(miss.atlas, miss.atlas.GetIndexByName(miss.textureName));
			missionIcon.ForceUpdateMesh(missionIcon.meshFilter.mesh);
		} 
		else 
		{
			// With no mission atlas, the icon component itself is destroyed rather than left
			// showing a stale sprite.
			Destroy(missionIcon);
		}
		// Vendor icons need both the author's atlas and texture name. The four faction icons then
		// look up player.vendors 0 to 3 in that same atlas, so player must list at least four
		// vendors.
		if(miss.author.atlas != null && miss.author.textureName != null)
		{
			vendorIcon.SetSprite(miss.author.atlas, miss.author.atlas.GetIndexByName(miss.author.textureName));
			vendorIcon.ForceUpdateMesh(vendorIcon.meshFilter.mesh);
			if(player != null)
			{
				if(vendSS != null)
				{
					vendSS.SetSprite(miss.author.atlas, miss.author.atlas.GetIndexByName(player.vendors[0].textureName));
					vendSS.ForceUpdateMesh(vendSS.meshFilter.mesh);
				}
				if(vendCor != null)
				{
					vendCor.SetSprite(miss.author.atlas, miss.author.atlas.GetIndexByName(player.vendors[1].textureName));
					vendCor.ForceUpdateMesh(vendCor.meshFilter.mesh);
				}
				if(vendEarth != null)
				{
					vendEarth.SetSprite(miss.author.atlas, miss.author.atlas.GetIndexByName(player.vendors[2].textureName));
					vendEarth.ForceUpdateMesh(vendEarth.meshFilter.mesh);
				}
				if(vendRebels != null)
				{
					vendRebels.SetSprite(miss.author.atlas, miss.author.atlas.GetIndexByName(player.vendors[3].textureName));
					vendRebels.ForceUpdateMesh(vendRebels.meshFilter.mesh);
				}
			}
		}
	
		if(completeDescription != null)
		{
			completeDescription.text = miss.description;
		}
		if(descr != null)
		{
			descr.text = miss.purchaseDescroption;
		}
		if(rew != null)
		{
			// The award is shown as a plain number followed by " PT"; for example, 150 gives "150
			// PT".
			rew.text = miss.award.ToString() + " PT";
		}
		if(missName != null)
		{
			missName.text = miss.localizedName;
		}
		
		// type comes from the prefab, not from Show, so each popup kind needs its own prefab
		// setting.
		switch (type) {
		case PopupType.TakeMission:
			// Respects map to factions by position: entries 0 to 3 fill the four labels, and any
			// fifth or later entry is ignored.
			int index = 0;
			foreach(Player.Mission.Respect respect in miss.respects)
			{
				switch (index) {
				case 0:
					// Positive points get an explicit plus, while zero and negatives print as they
					// are; for example, 5 gives "+5", -3 gives "-3" and 0 gives "0".
					if(respect.points > 0)
					{
						if(respectSS != null)
						{
							respectSS.text = "+" + respect.points.ToString();
						}
					}
					else 
					{
						if(respectSS != null)
						{
							respectSS.text = respect.points.ToString();
						}
					}
					break;
				case 1:
					if(respect.points > 0)
					{
						if(respectCor != null)
						{
							respectCor.text = "+" + respect.points.ToString();
						}
					}
					else 
					{
						if(respectCor != null)
						{
							respectCor.text = respect.points.ToString();
						}
					}
					break;
				case 2:
					if(respect.points > 0)
					{
						if(respectEarth != null)
						{
							respectEarth.text = "+" + respect.points.ToString();
						}
					}
					else 
					{
						if(respectEarth != null)
						{
							respectEarth.text  = respect.points.ToString();
						}
					}
					break;
				case 3:
					if(respect.points > 0)
					{
						if(respectRebels != null)
						{
							respectRebels.text = "+" + respect.points.ToString();
						}
					}
					else 
					{
						if(respectRebels != null)
						{
							respectRebels.text = respect.points.ToString();
						}
					}
					break;
				case 4:
					break;
				default:
					break;
				}
				index++;
			}
			break;
		case PopupType.CompliteMission:
			// Only the first respect with positive points is shown. Its value goes to respectSS
			// and its position picks the faction name, then break leaves the loop. For example,
			// points [-2, 0, 4] give "+4" with earthEmpireText. If none is positive, the labels
			// keep their prefab text.
			for(int i = 0; i < miss.respects.Count; i++)
			{
				Player.Mission.Respect respect = miss.respects[i];
				if(respect.points > 0)
				{
					respectSS.text = "+" + respect.points.ToString();
					switch(i)
					{
						case 0:
							vendorname.text = starsplittersText;
						break;
						case 1:
							vendorname.text = scienceCorpText;
						break;
						case 2:
							vendorname.text = earthEmpireText;
						break;
						case 3:
							vendorname.text = rebelAllianceText;
						break;
						case 4:
						break;
					}
					break;
				}
			}
			break;
		default:
		break;
		}
	}
}
