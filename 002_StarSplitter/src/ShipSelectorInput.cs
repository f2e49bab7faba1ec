/*
 * Drives a hangar icon button: a press fades the icon and border toward the pressed color, and a
 * release fades them back and then acts as a back or launch control depending on the screen
 * AngarCameraControll reports. On the hangar screen it looks up the ship stored under the
 * SelectShip preference in the player's hangar list. If that ship is purchased it moves to the
 * universe view; otherwise it falls back to the stored buyable selection. Start and Update forward
 * hangar start and per-frame calls to the shared trigger publisher.
 */
using UnityEngine;

public class ShipSelectorInput : IconInput
{
	public Color colorIdle;
	public Color colorPres;
	
	public GameObject[] ships;
	public AngarCameraControll controll;
	public ShipAngareScroller angareScroller;
	public UniverseGuiShower universeGuiShower;
	/// <summary>
	/// Scene index that Select passes to Application.LoadLevel once a purchased ship is chosen.
	/// </summary>
	public int level = 2;
	
	// Use this for initialization
	public override void Start () {
		base.Start();
        Player.triggerHandlerPublesher.AngarStart();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
        Player.triggerHandlerPublesher.AngarUpdate();
	}

	/// <summary>
	/// iTween calls this by name through the onupdate key with a value from 0 to 1, so renaming it
	/// breaks both tweens; 0 gives colorIdle and 1 gives colorPres, and either the border or the
	/// sprite may be absent.
	/// </summary>
	void ChengeSpriteColor( float f)
	{
		if(border!=null)
			border.color = Color.Lerp(colorIdle, colorPres, f);
		if(sprite!=null)
			sprite.color = Color.Lerp(colorIdle, colorPres, f);
	}
	
	
	protected override void DoIt()
	{
		// Fades toward the pressed color over 0.2 seconds and does not loop.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from",0f,
				"to",1f,
				"time",0.2f,
				"onupdate","ChengeSpriteColor",
				"looptype",iTween.LoopType.none
			)
		);		
	}

	protected override void StopIt()
	{
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from",1f,
				"to",0f,
				"time",0.2f,
				"onupdate","ChengeSpriteColor",
				"looptype",iTween.LoopType.none
			)
		);
		
		// The fade-back still runs, but while the camera is moving the screen action is skipped so
		// a second transition doesn't start mid-move.
		if(controll!=null)
			if(controll.moving) // block spawning if walkin
				return;
		
		// Most screens map to a step back: settings and achievements return to the hangar, About
		// returns to settings, popups are hidden, and SelectWorld does nothing; only the hangar
		// screen moves forward.
		if(controll!=null)
			switch(controll.screen)
			{
			case AngarCameraControll.GUIScreen.Angar:
				Universe();
				break;
			case AngarCameraControll.GUIScreen.Setting:
				controll.ToAngar();
				break;
			case AngarCameraControll.GUIScreen.About:
				controll.ToSettings();
				break;
			case AngarCameraControll.GUIScreen.Achivment:
				controll.ToAngar();
				break;
			case AngarCameraControll.GUIScreen.SelectWorld:
				break;
			case AngarCameraControll.GUIScreen.ItemPopup:
				controll.HideItemPopUp();
				break;
			case AngarCameraControll.GUIScreen.AchivePopup:
				controll.HideAchivePopUp();
				break;
			case AngarCameraControll.GUIScreen.OpenFeintOverrideDialogue:
				controll.HideOfPopUp();
				break;
			case AngarCameraControll.GUIScreen.NotEnoughMoneyForShip:
				controll.HideNotEnoughMoneyForShip(true);
				break;
				case AngarCameraControll.GUIScreen.Universe:
				// On the universe screen an open popup is closed first, and only when no popup is
				// open does a release return to the hangar.
				if (universeGuiShower.popupObject!=null){
					universeGuiShower.HidePopup();
				}else{
					controll.ToAngar();				
				}
				break;
			}
		
	}
	void Universe()
	{
		// A stored index past the end of the hangar list leaves shipItem null, which is handled
		// the same way as an unpurchased ship.
		int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
		Player.Ship shipItem = null;
		if(controll.store.controler.player.angar.ships.Count > shipIndex)
		{
			shipItem = controll.store.controler.player.angar.ships[shipIndex];
		}
		if(shipItem != null && shipItem.State == Player.Item.AvalibleState.Purchased)
		{
			controll.ToUniverse();
		}
		else
		{
			// For a missing or unowned ship, the selection is reset to the stored buyable index in
			// both preferences and the scroller, and the screen does not change.
			int buySelectIndex = PlayerPrefs.GetInt("SelectAvalebleShip", 0);
			PlayerPrefs.SetInt("SelectShip", buySelectIndex);
			if(angareScroller != null)
			{
				angareScroller.selectShip = buySelectIndex;
			}
		}
	}
	void Select()
	{
		int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
		Player.Ship shipItem = null;
		if(controll.store.controler.player.angar.ships.Count > shipIndex)
		{
			shipItem = controll.store.controler.player.angar.ships[shipIndex];
		}
		if(shipItem != null && shipItem.State == Player.Item.AvalibleState.Purchased)
		{
			if(ships.Length > shipIndex)
			{
				GameObject shipPrefab = ships[shipIndex];
				if(shipPrefab != null)
				{
					// A null prefab keeps whatever ship was selected before, but the level still
					// loads.
					GameGlodal.selectedShip = shipPrefab;
				}
				// Unpauses and ends the hangar session on the publisher before the scene is
				// replaced.
				GameGlodal.Pause = false;
				Player.triggerHandlerPublesher.AngarEnd();
				Application.LoadLevel(level);
			}
		}
		else
		{
			int buySelectIndex = PlayerPrefs.GetInt("SelectAvalebleShip", 0);
			PlayerPrefs.SetInt("SelectShip", buySelectIndex);
			if(angareScroller!= null)
			{
				angareScroller.selectShip = buySelectIndex;
			}
		}
	}
}
