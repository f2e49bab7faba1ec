using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using State = Player.Item.AvalibleState;

// The Player as the scenes hold it: built from the catalogue in Awake, saved to and loaded from its file.
public class PlayerTests
{
	public PlayerTests() { TestSetup.Clean(); }

	static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "player.sav"); } }

	[Fact]
	public void ItemStatesAndAPaidMoneyPurchase()
	{
		Player p = TestSetup.NewPlayer();
		Assert.Equal(State.Equiped, p.FindItem("Laser").State);
		Assert.Equal(State.Locked, p.ChecState(p.FindItem("White Bomb")));
		// When the store confirms a money purchase, the item is granted and the points stay.
		Player.BuyRequestState? answer = null;
		InAppBilling.pays = true;
		try { p.BuyItem(p.FindItem("Nuclear Bomb"), s => answer = s); }
		finally { InAppBilling.pays = false; }
		Assert.Equal(Player.BuyRequestState.Approved, answer);
		Assert.Equal(State.Purchased, p.FindItem("Nuclear Bomb").State);
		Assert.Equal(0, p.PT);
		Assert.True(File.Exists(SaveFile));
		Object.DestroyImmediate(p.gameObject);
	}

	/// <summary>Quit and come back as the Host does: quitting destroys the level (the Player saves), the next run builds the hangar anew.</summary>
	[Fact]
	public void ProgressLastsAcrossRuns()
	{
		Host.Levels.Register();
		Driver.LoadLevel(1);
		Player p = GameObject.Find("Player").GetComponent<Player>();
		p.PT = 1000;
		p.BuyItem(p.FindItem("Light Armor"), null);
		Player.Ship ship = p.angar.ships[0];
		ship.armor = (Player.EqupmentArmor)p.FindItem("Light Armor");
		ship.weapons[1] = (Player.EquipmentWeapon)p.FindItem("Rocket");
		ship.weapons[1].curAmmo = 33;
		Player.Mission haul = p.missions.First(m => m.name == "Long Haul");
		new MissionSpowner(p).StartMission(haul);
		p.triggers.SetActivate("Killer Bronze", true);
		p.triggers.singleTriggers.First(t => t.name == haul.purchaseTrigger).handler.progressValue = 3;
		p.vendors[1].reputation = 7;
		p.achives[0].Watch = true;
		Driver.Shutdown();

		Driver.LoadLevel(1);
		Player q = GameObject.Find("Player").GetComponent<Player>();
		Assert.Equal(800, q.PT);
		ship = q.angar.ships[0];
		Assert.Equal("Light Armor", ship.armor.name);
		Assert.Equal(State.Equiped, ship.armor.State);
		Assert.Null(ship.weapons[0]);
		Assert.Equal(33, ship.weapons[1].curAmmo);
		Assert.Equal(State.OnSale, q.FindItem("Heavy Armor").State);
		haul = q.missions.First(m => m.name == "Long Haul");
		Assert.Equal(State.Purchased, haul.State);
		TriggerHandler handler = q.triggers.singleTriggers.First(t => t.name == haul.purchaseTrigger).handler;
		Assert.True(handler.Active);
		Assert.Equal(3, handler.progressValue);
		Assert.True(q.triggers.IsActive("Killer Bronze"));
		Assert.Equal(State.Purchased, q.achives.First(a => a.name == "Killer").bronz.State);
		Assert.Equal(7, q.vendors[1].reputation);
		Assert.True(q.achives[0].Watch);
		TestSetup.Clean();
	}
}
