using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The flight's jobs (J03, J17-J28, J32), run through the Host's levels and typed commands.
public partial class FlightTests
{
    public FlightTests() { TestSetup.Clean(); }

    /// <summary>
    /// This list is shared by all tests and flights. Assertions therefore depend on Fly clearing it
    /// and on tests running one at a time.
    /// </summary>
    static readonly List<Player.TriggerHandlerEventArgument.EventType> events = new List<Player.TriggerHandlerEventArgument.EventType>();

    /// <summary>
    /// A static constructor runs once, so one handler is added for the whole run and each event is
    /// listed once.
    /// </summary>
    static FlightTests()
    {
        Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += (s, e) => events.Add(e.type);
    }

    /// <summary>Loads the flight; edit runs after the scene woke and before its first frame.</summary>
    static Player Fly(System.Action<Player> edit = null)
    {
        Host.Levels.Register();
        // These are saved before the load, so they are already in place when level 2 wakes.
        PlayerPrefs.SetInt("SelectShip", 0);
        PlayerPrefs.SetInt("curUniverse", 0);
        GameGlodal.Pause = false;
        Driver.LoadLevel(2);
        // The list is emptied after the load, so events of an earlier flight or of the scene
        // waking are dropped. Only what later frames publish is kept, which is where J17 finds
        // GameStart.
        events.Clear();
        Driver.Exceptions.Clear();
        Player player = Mapper.mapper.player;
        // The edit runs before any frame, so changes to ammo, prefs or HP hold from the first
        // update.
        if (edit != null) edit(player);
        Run("wait 0.1");
        return player;
    }

    static void Run(params string[] lines) { foreach (string l in lines) Host.Commands.Run(l); }

    /// <summary>
    /// Returns the first component of type T in the driver's object order. LINQ First throws if no
    /// object has one.
    /// </summary>
    static T Comp<T>() where T : Component
    {
        return Driver.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    static Vector3 Ship { get { return Mapper.mapper.curShip.transform.position; } }

    /// <summary>
    /// The prefab is looked up by name in the first SpownSystem's table, and an absent name makes
    /// First throw. The width is set before Ini runs, so Ini uses it; 0 by default, 6 for the
    /// Station in J29. Each damager under the copy joins TargetCursor.potentialEnemys, which lets
    /// J20 find it under the cursor.
    /// </summary>
    static GameObject Spawn(string prefab, Vector3 at, float width = 0)
    {
        var bd = Comp<SpownSystem>().bd;
        var obj = (GameObject)Object.Instantiate(bd.bd.First(o => o.prefab.name == prefab).prefab, at, Quaternion.identity);
        obj.GetComponent<WidthCompensator>().width = width;
        obj.GetComponent<WidthCompensator>().Ini();
        foreach (GameDamager d in obj.GetComponentsInChildren<GameDamager>()) TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(d));
        return obj;
    }

    [Fact]
    public void J03_LoaderLoadsTheFlight()
    {
        Host.Levels.Register();
        // The loader scene (4) is sent on to level 2, so after one frame level 2 is loaded with a
        // ship.
        AsyncLoader.level = 2;
        Driver.LoadLevel(4);
        Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Mapper.mapper.curShip);
    }

    [Fact]
    public void J17_FlightStartsAndSpaceFills()
    {
        Fly();
        Assert.Contains(Player.TriggerHandlerEventArgument.EventType.GameStart, events);
        Assert.Equal("Falcon(Clone)", Mapper.mapper.curShip.name);
        Assert.NotNull(Mapper.mapper.barrel1);
        Run("wait 12");
        Assert.True(Ship.z > 1000);
        Assert.NotEmpty(TargetCursor.potentialEnemys);
        Assert.Contains(Player.TriggerHandlerEventArgument.EventType.GameUpdate, events);
    }

    [Fact]
    public void J18_SteersByTiltOrJoystickAndThrottles()
    {
        // ControlState 1 gives tilt steering for this flight. A tilt of 0.5 on x for one second
        // must move the ship past x 50.
        Fly(p => PlayerPrefs.SetInt("ControlState", 1));
        Run("tilt 0.5 0", "wait 1");
        Assert.True(Ship.x > 50);
        Run("tilt 0 0");
        // The tilt is zeroed and joystick (0) saved before the second Fly. Dragging the joystick
        // 30 left must reach x -50, and dragging Speed up 200 must lift Zoomer.zoom above 0.6.
        PlayerPrefs.SetInt("ControlState", 0);
        Fly();
        Run("down Joystick", "move -30 0", "wait 1");
        Assert.True(Ship.x < -50);
        Run("up", "down Speed", "move 0 200", "wait 1", "up");
        Assert.True(Zoomer.zoom > 0.6f);
    }

    [Fact]
    public void J19_RamsAndIsHit()
    {
        Player player = Fly();
        int pt = player.PT, hp = player.curHP;
        GameObject rock = Spawn("Asteroid", Ship + Vector3.forward * 60);
        // An hp of 10 lets the ram break the rock within the second. With lootChance 0, the PT and
        // HP changes come from the ram alone.
        rock.GetComponentInChildren<GameDamagerAsteroid>().hp = 10;
        rock.GetComponentInChildren<GameDamagerAsteroid>().lootChance = 0;
        Run("wait 1");
        Assert.True(rock == null);
        Assert.True(player.PT > pt);
        Assert.True(player.curHP < hp);
        Assert.Contains(Player.TriggerHandlerEventArgument.EventType.GetDamag, events);
    }

    [Fact]
    public void J20_AimsAndFiresTheLaser()
    {
        Player player = Fly();
        var enemy = Spawn("Flyer", Ship + new Vector3(0, 0, 1500)).GetComponentInChildren<GameDamager>();
        Run("wait 0.1");
        Assert.Same(enemy, TargetCursor.Enemy.gObject);
        Run("wait 1", "tap LaserButton");
        string laser = player.angar.ships[0].laser.name;
        GameObject shot = Driver.Objects.FirstOrDefault(o => o.name == laser);
        Assert.NotNull(shot);
        Assert.Same(enemy.transform, shot.GetComponent<GDAMissle>().targetTransform);
        // The laser's timer is running after the shot, so an immediate second tap must still leave
        // a single shot.
        Assert.True(player.angar.ships[0].laser.timer > 0);
        Run("tap LaserButton");
        Assert.Single(Driver.Objects, o => o.name == laser); // still cooling down
    }

    [Fact]
    public void J21_FiresSpecialWeaponsAndSwitches()
    {
        // Rocket and Fasthawk fill the first two slots with 3 and 2 rounds; each tap below spends
        // one round of the shown weapon.
        Player player = Fly(p =>
        {
            var ship = p.angar.ships[0];
            ship.weapons[0] = (Player.EquipmentWeapon)p.FindItem("Rocket");
            ship.weapons[1] = (Player.EquipmentWeapon)p.FindItem("Fasthawk");
            ship.weapons[0].curAmmo = 3;
            ship.weapons[1].curAmmo = 2;
        });
        var rocket = Comp<ShotInputRocket>();
        Assert.Equal("Rocket", rocket.Item.name);
        Run("wait 2", "tap RocketButton");
        Assert.Equal(2, player.FindItem("Rocket") is Player.EquipmentWeapon w ? w.curAmmo : -1);
        Assert.Contains(Driver.Objects, o => o.name == "Rocket");
        Run("tap RocketNext");
        Assert.Equal("Fasthawk", rocket.Item.name);
        Run("tap RocketButton");
        Assert.Equal(1, ((Player.EquipmentWeapon)player.FindItem("Fasthawk")).curAmmo);
        ((Player.EquipmentWeapon)player.FindItem("Fasthawk")).curAmmo = 0;
        Run("tap RocketPrev");
        Assert.Equal("Rocket", rocket.Item.name);
        Assert.Null(GameObject.Find("RocketNext"));
    }

    [Fact]
    public void J22_DeploysADroid()
    {
        Player player = FlyWith("PtModifier Droid");
        var droid = (Player.EqupmentDroid)player.FindItem("PtModifier Droid");
        Run("wait 2", "tap Droid1", "wait 0.5");
        Assert.True(droid.gameActive);
        Assert.False(player.triggers.IsActive("Droid collector")); // one droid of ten
        Assert.Contains(Driver.Objects, o => o.name == droid.name);
        // Waiting one second past the droid's time must leave it inactive.
        Run("wait " + (droid.time + 1));
        Assert.False(droid.gameActive);
    }

    [Fact]
    public void J23_PicksUpLoot()
    {
        Player player = Fly();
        var rocket = (Player.EquipmentWeapon)player.FindItem("Rocket");
        int pt = player.PT, hp = player.curHP, ammo = rocket.curAmmo;
        // One of each kind in the ship's path: each is published once and removed.
        float z = 40;
        foreach (SpownObjectsBD.SpownObject entry in Mapper.mapper.lootSystem.bd.bd)
        {
            var loot = ((GameObject)Object.Instantiate(entry.prefab, Ship + Vector3.forward * (z += 20), Quaternion.identity)).GetComponent<GameDamagerLoot>();
            // Ammo loot gets weight 1 within bounds 0.5 to 1.5 before Ini, so its pickup adds
            // rocket ammo.
            if (loot is GDLAmmo a) { a.Weight = 1; a.MinWeight = 0.5f; a.MaxWeight = 1.5f; }
            loot.Ini();
        }
        Run("wait 2");
        Assert.Equal(4, events.Count(e => e == Player.TriggerHandlerEventArgument.EventType.GetLoot));
        Assert.DoesNotContain(Driver.Objects, o => o.activeInHierarchy && o.GetComponent<GameDamagerLoot>() != null);
        Assert.True(player.PT > pt && player.curHP > hp && rocket.curAmmo > ammo);
        Assert.NotEmpty(Mapper.mapper.lootSystem.droids);
    }

    [Fact]
    public void J23_LootDropsAgainAfterADropWhoseRollsAllMissed()
    {
        Fly();
        LootSystem loot = Mapper.mapper.lootSystem;
        // The first drop has every chance at 0, the second every chance at 100. One active loot
        // object afterwards shows the missed drop left nothing and did not stop the next.
        foreach (SpownObjectsBD.SpownObject entry in loot.bd.bd) entry.chanceBorn = 0;
        loot.Looting(100, 1, Ship + Vector3.forward * 500);
        foreach (SpownObjectsBD.SpownObject entry in loot.bd.bd) entry.chanceBorn = 100;
        loot.Looting(100, 1, Ship + Vector3.forward * 500);
        Assert.Single(Driver.Objects, o => o.activeInHierarchy && o.GetComponent<GameDamagerLoot>() != null);
    }

    [Fact]
    public void J24_PausesChangesSensitivityResumesAndQuits()
    {
        Fly(p =>
        {
            PlayerPrefs.SetInt("ControlState", 1);
            // Starting every mission fills additionalBds, which the last check expects the
            // flight's end to empty.
            foreach (Player.Mission m in p.missions) new MissionSpowner(p).StartMission(m);
        });
        var loot = Mapper.mapper.lootSystem;
        Assert.NotEmpty(loot.additionalBds);
        Run("tap PausePivit", "wait 2");
        Assert.True(GameGlodal.Pause);
        float z = Ship.z;
        // Dragging Sensitivity 90 right must save AccelerometrSense above its default of 50.
        Run("down Sensitivity", "move 90 0", "up", "wait 1");
        Assert.True(PlayerPrefs.GetFloat("AccelerometrSense", 50) > 50);
        Run("tap ResumeButton", "wait 2");
        Assert.False(GameGlodal.Pause);
        Assert.True(Ship.z > z);
        Run("tap PausePivit", "wait 2", "tap ExitButton", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Single(events, e => e == Player.TriggerHandlerEventArgument.EventType.GameEnd);
        // The end reached the scavenger's handler: its table went with the flight.
        Assert.Empty(loot.additionalBds);
    }

    [Fact]
    public void J25_FirstFlightSwitchesControls()
    {
        PlayerPrefs.SetInt("IsFirstFlight", 1);
        Fly();
        Vector3 laser = GameObject.Find("LaserButton").transform.localPosition;
        Run("tap ChooseJoystick");
        Assert.Equal(0, PlayerPrefs.GetInt("ControlState", 1));
        Assert.NotNull(GameObject.Find("Joystick"));
        Run("tap ChooseTilt");
        Assert.Equal(1, PlayerPrefs.GetInt("ControlState", 0));
        Assert.Null(GameObject.Find("Joystick"));
        // With no rocket fitted, the laser keeps its own place rather than taking the rocket's.
        Assert.Equal(laser, GameObject.Find("LaserButton").transform.localPosition);
    }

    [Fact]
    public void J26_TracksWatchedProgress()
    {
        // A first flight runs so this one follows an earlier scene. The single popup asserted
        // below rests on that.
        Fly();
        // With the first achievement watched and bronzVal 1, the one asteroid rammed below is
        // meant to show the popup.
        Fly(p => { p.achives[0].Watch = true; p.GetComponent<THRam>().bronzVal = 1; });
        Run("wait 2");
        Assert.Contains(Driver.Objects, o => o.name == "MissionTracker(Clone)");
        Spawn("Asteroid", Ship + Vector3.forward * 60).GetComponentInChildren<GameDamagerAsteroid>().hp = 10;
        Run("wait 1");
        // Only this flight's controller pops it up; the next tier's row joins the list.
        Assert.Single(Driver.Objects, o => o.name == "AchiveComplete(Clone)");
        Run("wait 3");
        Transform list = Comp<MissionsControler>().root;
        Assert.All(Driver.Objects.Where(o => o.name == "MissionTracker(Clone)"), o => Assert.Same(list, o.transform.parent));
    }

    [Fact]
    public void J26_TheNextTiersRowJoinsTheRows()
    {
        MissionsControler rows = null;
        Fly(p =>
        {
            p.achives.First(a => a.name == "Ram").Watch = true;
            p.GetComponent<THRam>().bronzVal = 1;
            // The rows sit on their own object under the controller.
            rows = Comp<MissionsControler>();
            rows.root = new GameObject("Rows").transform;
            rows.root.parent = rows.transform;
        });
        Spawn("Asteroid", Ship + Vector3.forward * 60).GetComponentInChildren<GameDamagerAsteroid>().hp = 10;
        Run("wait 1");
        // After the ram, the only tracker is the next tier, Ram Silver, under the new root.
        MissionTracker silver = rows.trackers.Single();
        Assert.Equal("Ram Silver", silver.trigger);
        Assert.Same(rows.root, silver.transform.parent);
    }

    /// <summary>
    /// One HP and a ram with an asteroid of default strength end the flight within a second, as
    /// J27's GameEnd check shows.
    /// </summary>
    static void Die()
    {
        Mapper.mapper.player.curHP = 1;
        Spawn("Asteroid", Ship + Vector3.forward * 60);
        Run("wait 1");
    }

    [Fact]
    public void J27_DiesSeesResultsSharesAndContinues()
    {
        Fly();
        Run("wait 3");
        Die();
        Assert.Contains(Player.TriggerHandlerEventArgument.EventType.GameEnd, events);
        // Death pauses the game and removes the pause button. Three seconds later the results show
        // totalKm as digits.
        Assert.True(GameGlodal.Pause);
        Assert.Null(GameObject.Find("PausePivit"));
        Run("wait 3");
        Assert.Matches(@"totalKm: \d+", Host.Commands.Show());
        // Twitter goes out as a URL recorded by the driver; Facebook goes out as an Android bridge
        // call.
        Run("tap Twitter");
        Assert.Contains(Driver.OpenedUrls, u => u.StartsWith("http://twitter.com/intent/tweet"));
        Run("tap Facebook");
        Assert.Contains(AndroidJavaObject.calls, c => c.Contains("postMassage"));
        Run("tap Continue", "wait 2");
        Assert.NotNull(GameObject.Find("MissionPopUp(Clone)"));
    }

    [Fact]
    public void J28_SettlesMissionsAndReturnsToTheHangar()
    {
        Player.Mission done = null;
        // Four earlier flights are saved, so this one counts as the fifth.
        PlayerPrefs.SetInt("FlightCount", 4);
        Player player = Fly(p =>
        {
            done = p.missions[0];
            new MissionSpowner(p).StartMission(done);
            // The first mission is started and its purchase trigger set, so the flight's end
            // settles it.
            p.triggers.SetActivate(done.purchaseTrigger);
        });
        Player.Vendor vendor = done.respects[0].vendor;
        int respect = vendor.reputation;
        Die();
        Run("wait 3");
        // PT is read on the results screen, so the difference is the mission's award alone.
        int pt = player.PT;
        Run("tap Continue", "wait 1", "tap MissionContinue", "wait 1");
        Assert.Equal(pt + done.award, player.PT);
        // Each flight raises every vendor by one, then the mission pays its respect.
        Assert.Equal(respect + 1 + done.respects[0].points, vendor.reputation);
        Assert.Equal(Player.Item.AvalibleState.Equiped, done.State);
        Run("tap Accept", "wait 2");
        Assert.Contains(Player.TriggerHandlerEventArgument.EventType.CompliteMission, events);
        // The fifth flight asks for a rating first.
        Assert.NotNull(GameObject.Find("RateMyAppDialog(Clone)"));
        Run("tap RateLater", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void J28_MissionsAreOfferedAgainAfterASearchWhoseRollsAllMissed()
    {
        Player player = Fly();
        MissionSpowner spawner = Comp<MissionFlightController>().spawner;
        foreach (Player.Mission m in player.missions) m.chanceToBorn = 0;
        // With every chance at 0 the same spawner finds none. It must find one once the chances
        // are 100.
        Assert.Null(spawner.GetMission());
        foreach (Player.Mission m in player.missions) m.chanceToBorn = 100;
        Assert.NotNull(spawner.GetMission());
    }

    [Fact]
    public void J29_MissionsAndArmorProgressByTheirRulesInFlight()
    {
        Player player = Fly(p =>
        {
            foreach (Player.Mission m in p.missions) new MissionSpowner(p).StartMission(m);
            p.angar.ships[0].armor = (Player.EqupmentArmor)p.FindItem("Light Armor");
            p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Rocket");
            // High HP keeps rams from ending the flight; the armor's bronze tier is already done
            // by the first frame.
            p.curHP = 100000;
        });
        var hunter = player.GetComponent<THMHuntNCheck>();
        var fieldTest = player.GetComponent<THMUseItem>();
        var scavenger = player.GetComponent<THMAdditionalLoot>();
        var explorer = player.GetComponent<THMExploration>();
        Assert.True(player.triggers.IsActive("Ironclad Bronze"));
        Assert.Contains(Driver.Objects, o => o.name == "AchiveComplete(Clone)");
        Assert.False(player.triggers.IsActive("Ironclad Silver"));

        // Hunter: a laser kill counts, a ram does not.
        GameObject rock = Spawn("Asteroid", Ship + Vector3.forward * 60);
        rock.GetComponentInChildren<GameDamagerAsteroid>().hp = 10;
        rock.GetComponentInChildren<GameDamagerAsteroid>().lootChance = 0;
        Run("wait 1");
        Assert.Equal(0, hunter.progressValue);
        // The Flyer is 40 aside and 400 ahead with 1 HP and no loot, so one laser shot kills it
        // within the four seconds.
        GameObject enemy = Spawn("Flyer", Ship + new Vector3(40, 0, 400));
        enemy.GetComponentInChildren<GameDamager>().hp = 1;
        enemy.GetComponentInChildren<GDAFlying>().lootChance = 0;
        Run("wait 0.5", "tap LaserButton", "wait 4");
        Assert.Equal(1, hunter.progressValue);

        // Scavenger: the lost cargo drops with any loot roll and counts when picked.
        Mapper.mapper.lootSystem.Looting(0, 1, Ship + Vector3.forward * 40);
        Run("wait 1");
        Assert.Equal(1, scavenger.progressValue);

        // Explorer: once through a station's zone.
        Spawn("Station", Ship + Vector3.forward * 100, 6);
        Run("wait 15");
        Assert.Equal(1, explorer.progressValue);

        // Field Test: the rocket counts, the laser does not.
        Run("tap RocketButton");
        Assert.Equal(1, fieldTest.progressValue);
    }

    [Fact]
    public void J32_SpriteSheetSteps()
    {
        Fly();
        // The engine glow's texture offset must differ after 0.2 s.
        var mat = GameObject.Find("EngineGlow").renderer.material;
        Vector2 a = mat.GetTextureOffset("_MainTex");
        Run("wait 0.2");
        Assert.NotEqual(a, mat.GetTextureOffset("_MainTex"));
    }
}

