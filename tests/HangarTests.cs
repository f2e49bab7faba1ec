/*
 * Drives the splash screen (level 0) and the hangar (level 1) through Host command strings: tap,
 * wait, down, move, up, key and tilt. The text dump returned by Host.Commands.Show is then
 * checked, together with the Player, the camera rig's screen and PlayerPrefs. Each test starts
 * with Fresh, which clears earlier saves before loading a level, so no purchase or setting carries
 * over from another test. Tap presses one given object, for lists where several objects share a
 * name, and StoreSlotOf finds the store slot showing an item, which needs the store to be open
 * already.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using State = Player.Item.AvalibleState;
using Screen = AngarCameraControll.GUIScreen;

// The splash and hangar jobs, typed at the Host's levels 0 and 1.
public class HangarTests
{
	/// <summary>Loads level, with no saves left from an earlier test.</summary>
	static void Fresh(int level)
	{
		// Saves are cleared before the levels are registered and loaded, so the scene starts from
		// defaults.
		TestSetup.Clean();
		Host.Levels.Register();
		Driver.LoadLevel(level);
		Run("wait 1");
	}

	static string Run(params string[] commands)
	{
		// The commands run in order. Run() with no commands only returns the current text dump.
		foreach (string c in commands) Host.Commands.Run(c);
		return Host.Commands.Show();
	}

	/// <summary>
	/// GameObject.Find only sees active objects and returns null when none matches, so a missing
	/// name fails with a NullReferenceException.
	/// </summary>
	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Looked up again on each use, so after a level load it refers to the new scene's object.
	/// </summary>
	static Player Player { get { return Find<Player>("Player"); } }
	static AngarCameraControll Rig { get { return Find<AngarCameraControll>("Camm"); } }

	/// <summary>Taps a given object (of several with one name).</summary>
	static void Tap(Component c)
	{
		// If the object has no point on screen, .Value throws and the test fails.
		Driver.TouchDown(Driver.ScreenPointOf(c.gameObject).Value);
		// Press and release happen in separate frames, so the UI sees them as one tap.
		Driver.RunFrame(Host.Commands.Frame);
		Driver.TouchUp();
		Driver.RunFrame(Host.Commands.Frame);
	}

	static StoreSlot StoreSlotOf(string item)
	{
		// First throws when no slot shows that item.
		return Driver.Objects.Select(o => o.GetComponent<StoreSlot>()).First(s => s != null && s.Item != null && s.Item.name == item);
	}

	/// <summary>
	/// Opens the store, which J09 shows starts on the WEAPONS category.
	/// </summary>
	static void OpenWeapons() { Run("tap StoreButton", "wait 1"); }

	[Fact]
	public void J01_TapOnSplashLoadsHangar()
	{
		Fresh(0);
		Run("tap TapButton", "wait 0.5");
		// Level 1 is the hangar.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void J02_BackOpensExitPopup_NoCloses_YesQuits()
	{
		Fresh(0);
		Assert.Contains("ExitText: Do you really want to exit?", Run("key Escape", "wait 1"));
		Assert.DoesNotContain("ExitText", Run("tap NoButton", "wait 1"));
		// A popup without its texts still closes on No.
		Find<SplashScreen>("SplashScreen").exitPopupPrefab.GetComponent<ExitPopup>().localizationContent = null;
		// The wait lets the closing popup finish before Escape opens a new one, which is built
		// from the prefab whose texts were just removed.
		Assert.Contains("ExitText", Run("wait 1", "key Escape", "wait 1"));
		Assert.DoesNotContain("ExitText", Run("tap NoButton", "wait 1"));
		// The same exit flow is checked in the hangar, where it has its own Exit screen on the
		// rig.
		Fresh(1);
		Assert.Contains("NoButton: NO", Run("key Escape", "wait 1"));
		Assert.Equal(Screen.Exit, Rig.screen);
		Run("tap NoButton", "wait 1");
		Assert.Equal(Screen.Angar, Rig.screen);
		Run("wait 1", "key Escape", "wait 1", "tap YesButton", "wait 1");
		// Yes does not end the process here; it only sets Driver.QuitRequested.
		Assert.True(Driver.QuitRequested);
	}

	[Fact]
	public void J04_EnteringHangar()
	{
		// Subscribing before Fresh catches the AngarStart event raised while the level loads.
		// Unsubscribing right after keeps this handler from logging events in other tests.
		var events = new List<Player.TriggerHandlerEventArgument.EventType>();
		System.EventHandler<Player.TriggerHandlerEventArgument> log = (s, e) => events.Add(e.type);
		Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += log;
		Fresh(1);
		Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent -= log;
		Assert.Contains(Player.TriggerHandlerEventArgument.EventType.AngarStart, events);
		Assert.Contains("Version: v1.0", Run());
		Assert.Equal(Find<PlayMusicOnStart>("Music").music, SoundKeeper.soundKeeper.music.clip.name);
		Assert.True(SoundKeeper.soundKeeper.music.isPlaying);
		// Output is read once a frame: about 40 % of a tilt step after 0.2 s (two reads made it 80 %).
		Run("wait 1", "tilt 0.2 0", "wait 0.2");
		float early = Rig.transform.localEulerAngles.y;
		Run("wait 2");
		// Expects about 40 %: the ratio of the early angle to the settled one must lie between 0.3
		// and 0.5.
		Assert.InRange(early / Rig.transform.localEulerAngles.y, 0.3f, 0.5f);
		Run("tilt 1 0", "wait 2");
		// A full tilt settles the rig at just under 15 degrees of yaw.
		Assert.InRange(Rig.transform.localEulerAngles.y, 14.9f, 15f);
	}

	[Fact]
	public void J05_CarouselAndGo()
	{
		Fresh(1);
		// Dragging the platforms 200 to the left shows the Raptor and stores ship index 1 as the
		// selection.
		Assert.Contains("ShipName: Raptor", Run("down Platforms", "move -200 0", "up", "wait 0.5"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectShip"));
		// With the Raptor selected, GO keeps the Angar screen and resets the selection to 0. The
		// second GO then opens the universe with a ship in place.
		Run("tap GoButton", "wait 2");
		Assert.Equal(Screen.Angar, Rig.screen);
		Assert.Equal(0, PlayerPrefs.GetInt("SelectShip"));
		Run("tap GoButton", "wait 2");
		Assert.Equal(Screen.Universe, Rig.screen);
		Assert.NotNull(Rig.universeInput.universeShipCur);
	}

	[Fact]
	public void J06_SettingsAreChangedAndKept()
	{
		Fresh(1);
		Assert.Contains("SoundButton: SOUND: ON", Run("tap SettingsButton", "wait 2"));
		Assert.Equal(Screen.Setting, Rig.screen);
		// Three taps with no wait between them; each must still take effect.
		string shown = Run("tap ControlButton", "tap SoundButton", "tap MusicButton");
		Assert.Contains("ControlButton: CONTROL: JOYSTICK", shown);
		// The default of 1 means a 0 here was really written.
		Assert.Equal(0, PlayerPrefs.GetInt("ControlState", 1));
		Assert.False(ShipInput.SoundsState);
		Assert.False(ShipInput.MusicState);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundsState", 1));
		Run("tap GoButton", "wait 2");
		Assert.Equal(Screen.Angar, Rig.screen);
	}

	[Fact]
	public void J06_SettingsFromTheItemPopupWaitForTheMove()
	{
		Fresh(1);
		OpenWeapons();
		Tap(StoreSlotOf("Rocket"));
		Run("wait 1", "tap SettingsButton");
		// Settings is tapped while the rig is still moving away from the item popup.
		Assert.True(Rig.moving);
		// After the move, the settings screen is shown, with GoButton reading BACK.
		Assert.Contains("GoButton: BACK", Run("wait 3"));
	}

	[Fact]
	public void J07_AboutScrollsAndBackReturnsToSettings()
	{
		Fresh(1);
		Run("tap SettingsButton", "wait 2", "tap AboutButton", "wait 2");
		Assert.Equal(Screen.About, Rig.screen);
		// The about list has scrolled up to above -80.
		Assert.True(Rig.aboutList.transform.localPosition.y > -80);
		Run("tap GoButton", "wait 2");
		Assert.Equal(Screen.Setting, Rig.screen);
	}

	[Fact]
	public void J08_Achievements()
	{
		Fresh(1);
		Run("tap AchievementsButton", "wait 3");
		// Exactly one audio object plays the field sound, so it is not started twice.
		Assert.Single(Driver.Objects, o => o.name == "Audio" && o.GetComponent<AudioSource>().clip.name == "Hangar_FieldAppears");
		var slots = Driver.Objects.Select(o => o.GetComponent<AchiveSlot>()).Where(s => s != null && s.gameObject.activeInHierarchy).ToList();
		// Every achievement has an active slot, and only those do.
		Assert.Equal(Player.achives.Count, slots.Count);
		AchiveSlot first = slots.First(s => s.Achive == Player.achives[0]);
		// Tapping the slot's watch control marks the achievement as watched.
		Tap(first.watch);
		Assert.True(Player.achives[0].Watch);
		// A drag on the list moves its scroll position away from 0.
		Run("down AchiveSlot(Clone)", "move 0 -100", "up", "wait 1");
		Assert.NotEqual(0f, Find<AchiveControler>("Achives").scroledPos.y);
		// Tapping the slot itself opens the achievement popup at 0 % progress.
		Tap(first);
		Assert.Contains("AchivePopupStat: Progress: 0%", Run("wait 1"));
		Assert.Equal(Screen.AchivePopup, Rig.screen);
	}

	[Fact]
	public void J09_StoreListsCategoryAndShowsItem()
	{
		Fresh(1);
		OpenWeapons();
		string shown = Run();
		Assert.Contains("StoreCategory: WEAPONS", shown);
		Assert.Contains("ItemName: Fasthawk", shown);
		// Armour items are not listed under weapons.
		Assert.DoesNotContain("ItemName: Light Armor", shown);
		Tap(StoreSlotOf("Fasthawk"));
		shown = Run("wait 1");
		Assert.Contains("PopupName: Fasthawk", shown);
		Assert.Contains("PopupCost: BUY 300 pt", shown);
		// GoButton closes the item popup; the next and previous buttons then step between ARMOUR
		// and WEAPONS.
		Assert.Contains("StoreCategory: ARMOUR", Run("tap GoButton", "wait 3", "tap StoreNextButton", "wait 1"));
		Assert.Contains("StoreCategory: WEAPONS", Run("tap StorePrevButton", "wait 1"));
		// A drag on the list followed by StoreNextButton must leave the rig on the Angar screen.
		Run("down StoreSlot(Clone)", "move 0 -200", "up", "wait 1", "tap StoreNextButton", "wait 1");
		Assert.Equal(Screen.Angar, Rig.screen);
	}

	[Fact]
	public void J10_BuyingAnItem()
	{
		Fresh(1);
		Player.PT = 1000;
		OpenWeapons();
		Tap(StoreSlotOf("Fasthawk"));
		Run("wait 1", "tap BuyButton", "wait 1");
		Assert.Equal(State.Purchased, Player.FindItem("Fasthawk").State);
		// 1000 PT minus the 300 pt price.
		Assert.Equal(700, Player.PT);
		Run("wait 3");
		Player.PT = 0;
		Tap(StoreSlotOf("Lightning Flash"));
		// With 0 PT, buying shows the not-enough-money screen and leaves the item on sale.
		Assert.Contains("NotEnoughMoneyText", Run("wait 1", "tap BuyButton", "wait 1"));
		Assert.Equal(Screen.NotEnoughMoneyForShip, Rig.screen);
		Assert.Equal(State.OnSale, Player.FindItem("Lightning Flash").State);
		Run("tap GoButton", "wait 3");
		Player.PT = 1000;
		Tap(StoreSlotOf("Nuclear Bomb"));
		Run("wait 1", "tap BuyButton", "wait 1");
		// The buy tap does not buy this item even with 1000 PT: it stays on sale and PT is
		// unchanged.
		Assert.Equal(State.OnSale, Player.FindItem("Nuclear Bomb").State);
		Assert.Equal(1000, Player.PT);
	}

	[Fact]
	public void J11_BuyingAmmo()
	{
		Fresh(1);
		Player.PT = 100;
		OpenWeapons();
		Tap(StoreSlotOf("Rocket"));
		var rocket = (Player.EquipmentWeapon)Player.FindItem("Rocket");
		int ammo = rocket.curAmmo;
		Run("wait 1", "tap AmmoAddOne");
		Assert.Equal(ammo + 1, rocket.curAmmo);
		// Each single round costs costAmmo PT.
		Assert.Equal(100 - rocket.costAmmo, Player.PT);
		// The count shows three zero-padded digits: with 5 rounds at the start, 11 more reads
		// "016".
		Assert.Contains("AmmoCount: " + (ammo + 11).ToString("000"), Run("tap AmmoAddTen"));
		Player.PT = 0;
		// With no PT, the extra round is refused, the count stays at ammo + 11 and the
		// not-enough-money screen opens.
		Run("tap AmmoAddOne", "wait 1");
		Assert.Equal(ammo + 11, rocket.curAmmo);
		Assert.Equal(Screen.NotEnoughMoneyForShip, Rig.screen);
	}

	[Fact]
	public void J12_UpgradingTheLaser()
	{
		Fresh(1);
		Player.PT = 5000;
		// Slot4 holds the laser, and its popup offers the upgrade to Laser Mk2.
		Run("tap InventoryButton", "wait 1", "tap Slot4", "wait 1");
		Assert.Contains("PopupName: Laser", Run());
		Run("tap BuyButton", "wait 1");
		// The upgrade replaces the ship's laser and marks Laser Mk2 as equipped.
		Assert.Equal("Laser Mk2", Player.angar.ships[0].laser.name);
		Assert.Equal(State.Equiped, Player.FindItem("Laser Mk2").State);
	}

	[Fact]
	public void J13_DraggingItemsOnAndOff()
	{
		Fresh(1);
		Player.PT = 1000;
		OpenWeapons();
		Tap(StoreSlotOf("Fasthawk"));
		Run("wait 1", "tap BuyButton", "wait 3");
		StoreSlot hawk = StoreSlotOf("Fasthawk");
		// The drag is pressed in its own frame, then moved by the exact offset from the store slot
		// to Slot1 and released.
		Vector2 from = Driver.ScreenPointOf(hawk.gameObject).Value;
		Vector2 to = Driver.ScreenPointOf(GameObject.Find("Slot1")).Value;
		Driver.TouchDown(from);
		Driver.RunFrame(Host.Commands.Frame);
		Run("move " + (to.x - from.x) + " " + (to.y - from.y), "up");
		Assert.Same(Player.FindItem("Fasthawk"), Player.angar.ships[0].weapons[1]);
		// Dragging a weapon out of Slot1 empties weapons[1].
		Run("down Slot1", "move 300 0", "up", "wait 1");
		Assert.Null(Player.angar.ships[0].weapons[1]);
		// The same drag on the laser slot leaves the Laser fitted.
		Run("down Slot4", "move 300 0", "up", "wait 1");
		Assert.Same(Player.FindItem("Laser"), Player.angar.ships[0].laser);
	}

	[Fact]
	public void J14_UniverseScreenAndPortal()
	{
		Fresh(1);
		string shown = Run("tap GoButton", "wait 2");
		// The first portal is shown locked, with 20 km left.
		Assert.Contains("PortalState1: LOCKED", shown);
		Assert.Contains("PortalKmLeft1: 20 km", shown);
		// Tapping the portals loads level 2 through AsyncLoader.
		Run("tap Portals", "wait 3");
		Assert.Equal(2, AsyncLoader.level);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void J15_MissionsAndVendors()
	{
		Fresh(1);
		// Only a purchased mission is listed, so Explorer appears and Hunter does not.
		Player.missions[0].State = State.Purchased;
		string shown = Run("tap GoButton", "wait 2", "tap MissionsButton", "wait 1");
		Assert.Contains("MissionName: Explorer", shown);
		Assert.Contains("MissionProgress: 0%", shown);
		Assert.DoesNotContain("MissionName: Hunter", shown);
		Assert.Contains("MissionPopupAward: 150 PT", Run("tap MissionSlot(Clone)", "wait 1"));
		// The popup object exists while the popup is open and is null after ClosePopup.
		Assert.NotNull(Rig.universeGuiShower.popupObject);
		Run("tap ClosePopup", "wait 1");
		Assert.Null(Rig.universeGuiShower.popupObject);
		Assert.Contains("Vendor0: SS: 0", Run("tap VendorsButton", "wait 1"));
		Assert.Equal(VendorsInput.State.Vis, Find<VendorsInput>("VendorsButton").iconState);
	}

	[Fact]
	public void J16_Leaderboards()
	{
		Fresh(1);
		Assert.Contains("TotalKmCounter: 0", Run("tap AchievementsButton", "wait 3"));
		Transform list = GameObject.Find("LeaderBoardSlots").transform;
		float y = list.localPosition.y;
		// The touch is still down during the wait, so the list must move while it is being
		// dragged. It is released afterwards.
		Run("down TotalKmSlot", "move 0 -60");
		Run("wait 0.5");
		Assert.NotEqual(y, list.localPosition.y);
		Run("up");
	}

	[Fact]
	public void J31_SoundsPerScreenAndNoneWhenOff()
	{
		Fresh(1);
		Run("wait 1");
		Assert.Contains(SoundKeeper.soundKeeper.playingAmbient, a => a != null && a.clip.name == "Hangar_Talks");
		Run("tap AchievementsButton", "wait 5");
		Assert.Contains(SoundKeeper.soundKeeper.playingAmbient, a => a != null && a.clip.name == "Hangar_Bubbles");
		// The settings are switched off in PlayerPrefs and level 1 is reloaded without Fresh, so
		// they are kept.
		PlayerPrefs.SetInt("SoundsState", 0);
		PlayerPrefs.SetInt("MusicState", 0);
		Driver.LoadLevel(1);
		Run("wait 1", "tap SettingsButton", "wait 1");
		// With sounds and music off, no ambient sound plays and no music source exists.
		Assert.Empty(SoundKeeper.soundKeeper.playingAmbient);
		Assert.Null(SoundKeeper.soundKeeper.music);
		// Switching music back on starts the scene's own track.
		Run("tap MusicButton");
		Assert.Equal(Find<PlayMusicOnStart>("Music").music, SoundKeeper.soundKeeper.music.clip.name);
	}

	[Fact]
	public void J33_BackClosesTheMessagePopup()
	{
		Fresh(1);
		// The popup is opened from code, and Escape must close it and leave the rig on the Angar
		// screen.
		Rig.ShowMessagePopup("Restored");
		Assert.Contains("MessageText: Restored", Run("wait 1"));
		Assert.DoesNotContain("MessageText", Run("key Escape", "wait 1"));
		Assert.Equal(Screen.Angar, Rig.screen);
	}
}
