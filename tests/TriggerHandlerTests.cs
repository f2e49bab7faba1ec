/*
 * Drives the handlers that TestSetup.NewPlayer attaches to a Player by firing events on the static
 * publisher, then reads the results back through p.triggers and the handler fields. Each test
 * first tunes handler values such as tier thresholds, goals, item lists or cycle. It then raises
 * GameStart, GameUpdate, DestroyObj, UseItem, AngarStart or damage events in game order. Distance
 * comes from the static ShipCamerControll.Speed and the universe from the curUniverse preference,
 * so tests set both to 0 again before ending.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The handlers as the Player builds them from the catalogue, fed through the publisher as the game raises it.
public class TriggerHandlerTests
{
	/// <summary>
	/// xUnit creates a new instance for every fact, so TestSetup.Clean runs before each test.
	/// </summary>
	public TriggerHandlerTests() { TestSetup.Clean(); }

	/// <summary>
	/// The publisher is a static on Player, so every test shares it.
	/// </summary>
	static Player.TriggerHandlerPublesher Pub { get { return Player.triggerHandlerPublesher; } }

	/// <summary>
	/// Makes a GameDamager on a new GameObject with the given side; the tests pass a Player-side
	/// one as the attacker and an Enemy-side one as the destroyed object.
	/// </summary>
	static GameDamager Damager(GameDamager.ConflictSide side)
	{
		var d = new GameObject("Enemy").AddComponent<GameDamager>();
		d.side = side;
		d.cObj = GameDamager.ConflictObject.Obj;
		return d;
	}

	[Fact]
	public void AchievementTiersAreWonAtTheirValues()
	{
		Player p = TestSetup.NewPlayer();
		var killer = p.GetComponent<THKiller>();
		killer.bronzVal = 2; killer.silverVal = 4; killer.goldVal = 6;
		GameDamager ship = Damager(GameDamager.ConflictSide.Player), enemy = Damager(GameDamager.ConflictSide.Enemy);

		Pub.GameStart();
		// Three kills pass bronze at 2 but not silver at 4, so silver's current progress is 3/4 =
		// 0.75.
		for (int i = 0; i < 3; i++) Pub.DestroyObj(ship, enemy);
		Assert.True(p.triggers.IsActive("Killer Bronze"));
		Assert.False(p.triggers.IsActive("Killer Silver"));
		Assert.Equal(0.75f, p.triggers.GetProgressCur("Killer Silver"));

		// A new flight starts the count again; the best flight stays in progressMax.
		Pub.GameStart();
		Pub.DestroyObj(ship, enemy);
		// The second GameStart reset the count to 0, so one kill gives 1, while gold's best stays
		// at 3/6 = 0.5.
		Assert.Equal(1, killer.progressValue);
		Assert.Equal(0.5f, p.triggers.GetProgressMax("Killer Gold"));

		// Only while Active.
		killer.Active = false;
		for (int i = 0; i < 6; i++) Pub.DestroyObj(ship, enemy);
		Assert.False(p.triggers.IsActive("Killer Silver"));
		killer.Active = true;
		// The count resumes from 1, and five more kills reach 6, which passes both silver at 4 and
		// gold at 6.
		for (int i = 0; i < 5; i++) Pub.DestroyObj(ship, enemy);
		Assert.True(p.triggers.IsActive("Killer Silver"));
		Assert.True(p.triggers.IsActive("Killer Gold"));
		Object.DestroyImmediate(p.gameObject);
	}

	[Fact]
	public void MissionCountsOnceAcceptedAndOneSessionResets()
	{
		Player p = TestSetup.NewPlayer();
		var use = p.GetComponent<THMUseItem>();
		use.itemNames = new System.Collections.Generic.List<string> { "Rocket" };
		use.goal = 3;
		Player.Item rocket = p.FindItem("Rocket");
		Player.Mission mission = p.missions.First(m => m.purchaseTrigger == use.trigger);

		Pub.UseItem(rocket);
		// The mission is not yet accepted, so the use is not counted.
		Assert.Equal(0, use.progressValue);

		new MissionSpowner(p).StartMission(mission);
		use.cycle = Cycle.OneSesion;
		Pub.UseItem(rocket);
		Pub.UseItem(rocket);
		// Two uses toward a goal of 3 give 2/3, compared to three decimal places.
		Assert.Equal(2f / 3, p.triggers.GetProgressCur(mission.purchaseTrigger), 3);
		Pub.AngarStart();
		Assert.Equal(0, use.progressValue);

		use.cycle = Cycle.All;
		// With Cycle.All, AngarStart keeps the two uses, so the third reaches the goal of 3.
		for (int i = 0; i < 2; i++) Pub.UseItem(rocket);
		Pub.AngarStart();
		Pub.UseItem(rocket);
		Assert.True(p.triggers.IsActive(mission.purchaseTrigger));
		Assert.Same(mission, new MissionSpowner(p).GetCompliteMission());
		Object.DestroyImmediate(p.gameObject);
	}

	[Fact]
	public void DistanceMissionWithListedItemsCountsOnceTheyAreFitted()
	{
		Player p = TestSetup.NewPlayer();
		var km = p.GetComponent<THMKM>();
		km.ignorItemName = false;
		km.itemNames = new System.Collections.Generic.List<string> { "Laser Mk2" };
		p.GetComponent<THNimble>().Active = false; // it reads the flight's Mapper, absent here
		Player.Ship ship = p.angar.ships[0];
		ship.armor = (Player.EqupmentArmor)p.FindItem("Light Armor");
		ship.weapons[0] = ship.weapons[1] = (Player.EquipmentWeapon)p.FindItem("Rocket");
		new MissionSpowner(p).StartMission(p.missions.First(m => m.purchaseTrigger == km.trigger));
		// One tic's worth of speed adds 1 to the distance for each GameUpdate.
		ShipCamerControll.Speed = Tic.UnitFromTic(1);

		Pub.GameStart();
		Pub.GameUpdate();
		// Nothing counts while the listed laser is not fitted.
		Assert.Equal(0, km.progressValue);
		// The next flight starts with the listed laser fitted.
		ship.laser = (Player.EqupmentLaser)p.FindItem("Laser Mk2");
		Pub.GameStart();
		Pub.GameUpdate();
		Assert.Equal(1, km.progressValue);
		ShipCamerControll.Speed = 0;
		Object.DestroyImmediate(p.gameObject);
	}

	[Fact]
	public void FlightFiguresAndSavesLastAcrossRuns()
	{
		// Index 1 selects the second universe; the test sets it back to 0 at the end.
		PlayerPrefs.SetInt("curUniverse", 1);
		Player p = TestSetup.NewPlayer();
		var trucker = p.GetComponent<THLongDistanceTrucker>();
		trucker.silverUnivers = "Echidna Constellation";
		trucker.silverVal = 3;
		var end = p.GetComponent<THEndOfFly>();
		var hurt = p.GetComponent<RecievedDamageHandler>();
		var total = p.GetComponent<LBTotalKM>();
		p.GetComponent<THNimble>().Active = false; // it reads the flight's Mapper, absent here

		Pub.GameStart();
		// Two updates at 1.5 a tic make 3, which meets silver at 3 and gives a total of 3.
		ShipCamerControll.Speed = Tic.UnitFromTic(1.5f);
		Pub.GameUpdate();
		Pub.GameUpdate();
		// The 7 dealt becomes the flight's damage best, and the 4 taken goes to the hurt handler.
		Pub.SetDamag(Damager(GameDamager.ConflictSide.Player), Damager(GameDamager.ConflictSide.Enemy), 7);
		Pub.GetDamag(null, 4);
		ShipCamerControll.Speed = 0;
		end.Freez();
		Pub.GameUpdate();
		Assert.Equal(3, trucker.progressSilver);
		Assert.True(p.triggers.IsActive(p.angar.universes[2].unlockTrigger)); // Echidna's distance opens Tiphon
		Assert.Equal(3, total.progressValue);
		Assert.Equal("3", total.GetProgressString());
		Assert.Equal(4, hurt.progressValue);
		Assert.Equal(1, end.curUniverse);
		Assert.Equal(3, end.universes[1].tKm.progressValue);
		Assert.Equal(7, end.universes[1].tDamag.progressMax);
		Assert.True(end.universes[1].tKm.newRecord);
		p.SaveOnDisk();
		Object.DestroyImmediate(p.gameObject);

		Player q = TestSetup.NewPlayer();
		trucker = q.GetComponent<THLongDistanceTrucker>();
		// After reloading, the saved 3 against a silver of 5 gives 3/5 = 0.6.
		trucker.silverVal = 5;
		Assert.Equal(3, trucker.progressSilver);
		Assert.Equal(0.6f, trucker.GetTriggerProgressCur("Long-Distance trucker Silver"), 3);
		Assert.Equal(3, q.GetComponent<LBTotalKM>().progressMax);
		end = q.GetComponent<THEndOfFly>();
		Assert.Equal(3, end.universes[1].tKm.progressMax);

		// A second, shorter flight is no record.
		Pub.GameStart();
		// One unit is below the saved best of 3, so it sets no record, though the total grows to 3
		// + 1 = 4.
		ShipCamerControll.Speed = Tic.UnitFromTic(1);
		Pub.GameUpdate();
		end.Freez();
		Assert.False(end.universes[1].tKm.newRecord);
		Assert.Equal(4, q.GetComponent<LBTotalKM>().progressMax);
		ShipCamerControll.Speed = 0;
		PlayerPrefs.SetInt("curUniverse", 0);
		Object.DestroyImmediate(q.gameObject);
	}
}
