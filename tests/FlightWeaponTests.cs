/*
 * Flies a ship, spawns stations, asteroids and flying enemies near it, works its weapons and
 * droids through Run's tap, down, up and wait commands, and then reads the player's PT and hp or
 * the targets' positions. Most kill checks save player.PT first and expect exactly the target's pt
 * to be added once, however many hits, squashes or grabs reach it. Killed targets are still read
 * after death: Unity's == null is true for a destroyed object, yet its fields such as pt still
 * read. Random outcomes are sampled over many spawns or frames and checked against loose bounds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Stations, hits, weapons, droids and loot (J17, J19, J21-J23): what they pay, do and how they move their targets.
public partial class FlightTests
{
    /// <summary>Flies with that droid as the ship's only one.</summary>
    static Player FlyWith(string droid)
    {
        // The list is cleared first so the found droid is the only one fitted. The cast expects
        // FindItem to return a droid for that name.
        return Fly(p =>
        {
            p.angar.ships[0].droids.Clear();
            p.angar.ships[0].droids.Add((Player.EqupmentDroid)p.FindItem(droid));
        });
    }

    [Fact]
    public void J17_StationsTakeEveryBaseRotation()
    {
        Fly();
        // Over 100 station spawns, this gathers the distinct base rotations of complete sections,
        // folded by % 360 so that a reading of 360 counts as 0.
        var angles = new HashSet<int>();
        for (int i = 0; i < 100; i++)
        {
            // Snapshot of the existing objects, so only the parts of the station just spawned are
            // grouped. Parts sharing a rounded z count as one section.
            var before = new HashSet<GameObject>(Driver.Objects);
            Spawn("Station", Ship + new Vector3(5000, 0, 5000), 6);
            var parts = Driver.Objects.Where(o => !before.Contains(o) && o.GetComponent<GameDamagerAsteroid>() != null);
            // A section with all four sides holds its down part first, at the base rotation.
            foreach (var section in parts.GroupBy(o => Mathf.RoundToInt(o.transform.position.z)).Where(g => g.Count() == 4))
                angles.Add(Mathf.RoundToInt(section.First().transform.root.eulerAngles.z) % 360);
        }
        // Exactly four distinct base rotations must turn up across the 100 stations.
        Assert.Equal(4, angles.Count);
    }

    [Fact]
    public void J17_StationForcesAnyAllowedSideOpen()
    {
        // With down and up allowed, each is as often the one side left open.
        var lone = new int[4];
        // 2000 sections are generated with only sides 0 and 3 allowed. lone[0] counts sections
        // left with only down open, and lone[3] those left with only up open.
        for (int i = 0; i < 2000; i++)
        {
            var s = new SpownStationSystem.Section();
            s.GenIs(new[] { true, false, false, true });
            // This counts only sections where exactly one of down and up is open and left and
            // right are both closed.
            if (s.isDown != s.isUp && !s.isLeft && !s.isRight) lone[s.isDown ? 0 : 3]++;
        }
        // This is a loose bound against random spread: for example, 600 down-only sections need
        // more than 300 up-only ones.
        Assert.True(lone[3] * 2 > lone[0]);
    }

    [Fact]
    public void J19_AsteroidHitAgainAfterDeathIsNotPaidAgain()
    {
        Player player = Fly();
        var rock = Spawn("Asteroid", Ship + Vector3.forward * 600).GetComponentInChildren<GameDamagerAsteroid>();
        var ship = Mapper.mapper.curShip.GetComponent<GameDamagerShip>();
        int pt = player.PT;
        // The first hit takes the asteroid's full hp and kills it.
        rock.InDamage(rock.hp, ship, rock.transform.position);
        rock.InDamage(rock.hp, ship, rock.transform.position); // a second bolt in the same frame
        // The payout must equal one rock.pt, read after death from the destroyed object.
        Assert.Equal(pt + rock.pt, player.PT);
    }

    [Fact]
    public void J21_SquashedEnemyIsPaidOnce()
    {
        Player player = Fly();
        var enemy = Spawn("Flyer", Ship + Vector3.forward * 1500).GetComponentInChildren<GDAFlying>();
        var ship = Mapper.mapper.curShip.GetComponent<GameDamagerShip>();
        int pt = player.PT;
        // Two squashes and then a full-hp hit: whichever of these kills the flyer, PT must rise by
        // its pt only once.
        enemy.Swamp(1, ship);
        enemy.Swamp(1, ship);
        enemy.InDamage(enemy.hp, ship, enemy.transform.position);
        Assert.Equal(pt + enemy.pt, player.PT);
    }

    [Fact]
    public void J21_ThunderPaysEachStationPartOnce()
    {
        Player player = Fly(p => p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Lightning Thunder"));
        Spawn("Station", Ship + new Vector3(80, 0, 400), 6);
        // These are the parts the bolt can target, taken once before firing. Distinct drops
        // repeated entries for the same object.
        var parts = TargetCursor.potentialEnemys.Select(e => e.gObject).Distinct().ToList();
        int pt = player.PT;
        // The button is held down. The following up releases the bolt after the parts have been
        // moved 10000 units aside.
        Run("wait 2", "down RocketButton");
        // The bolt strikes the parts it drew its lines to, even once they have left its reach.
        foreach (GameDamager p in parts) p.transform.root.position += Vector3.right * 10000;
        Run("up", "wait 0.5");
        // A destroyed part compares equal to null, so this keeps just the parts the bolt killed.
        var killed = parts.Where(p => p == null).ToList();
        Assert.NotEmpty(killed);
        // Each killed part's pt must be counted exactly once, summed over all of them.
        Assert.Equal(pt + killed.Sum(p => p.pt), player.PT);
    }

    [Fact]
    public void J21_TelekinesisPaysAHeldKillOnceAndThrowsAhead()
    {
        Player player = Fly(p => p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Telekinesis"));
        var held = Spawn("Flyer", Ship + new Vector3(0, 0, 600)).GetComponentInChildren<GDAFlying>();
        // With hp 1, the later laser tap is enough to kill the held flyer, and a loot chance of 0
        // keeps loot from adding PT.
        held.hp = 1;
        held.lootChance = 0;
        Run("wait 2", "tap RocketButton", "wait 1");
        // Grabbing the flyer moves it to the Undead side.
        Assert.Equal(GameDamager.ConflictSide.Undead, held.side);
        int pt = player.PT;
        Run("tap LaserButton", "wait 2");
        // The held flyer must be dead, and its pt paid once.
        Assert.True(held == null);
        Assert.Equal(pt + held.pt, player.PT);

        // A second flyer is held for 3 s so the grab ends and it is thrown. ahead is its distance
        // in front of the ship at that moment.
        var enemy = Spawn("Flyer", Ship + new Vector3(0, 0, 600)).GetComponentInChildren<GDAFlying>();
        Run("wait 1", "tap RocketButton", "wait 3");
        float ahead = enemy.transform.position.z - Ship.z;
        Assert.True(ahead > 0);
        // Thrown after actionTime: it flies on ahead of the ship, not back to the origin.
        Run("wait 0.5");
        Assert.True(enemy.transform.position.z - Ship.z > ahead);
    }

    [Fact]
    public void J21_TelekinesisLetsASquashedHoldGo()
    {
        Player player = Fly(p => p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Telekinesis"));
        var rock = Spawn("Asteroid", Ship + new Vector3(0, 0, 600)).GetComponentInChildren<GameDamagerAsteroid>();
        rock.lootChance = 0;
        Run("wait 2", "tap RocketButton", "wait 1");
        Assert.Equal(GameDamager.ConflictSide.Undead, rock.side);
        int pt = player.PT;
        // Squash factor 0.1 from the ship's damager.
        rock.Swamp(0.1f, Mapper.mapper.curShip.GetComponent<GameDamagerShip>()); // as a black hole's touch squashes it
        Run("wait 1");
        // A squashed asteroid pays nothing, and the grab ends without killing it a second time.
        Assert.True(rock == null);
        Assert.Equal(pt, player.PT);
        // No active telekinesis missile may remain once the grab has ended.
        Assert.DoesNotContain(Driver.Objects, o => o.activeInHierarchy && o.GetComponent<GDAMissleTelekinesis>() != null);
    }

    [Fact]
    public void J21_BlackHolePullsAtItsSpeedASecond()
    {
        Fly(p => p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Black Hole"));
        var enemy = Spawn("Flyer", Ship + new Vector3(0, 0, 1500)).GetComponentInChildren<GDAFlying>();
        Run("wait 2", "tap RocketButton");
        // step keeps the largest distance the flyer moves in any 0.03 s wait, over at most 60
        // waits, and sampling stops once the flyer is destroyed.
        float step = 0;
        for (int i = 0; i < 60 && enemy != null; i++)
        {
            Vector3 at = enemy.transform.position;
            Run("wait 0.03");
            // The bound below allows 1 % over attractSpeed times the command frame; for example,
            // attractSpeed 100 with a frame of 0.02 would allow steps from 1 up to 2.02.
            step = Mathf.Max(step, Vector3.Distance(at, enemy.transform.position));
        }
        // Pulled in, a frame's step is the hole's attractSpeed over that frame, not attractSpeed itself.
        Assert.InRange(step, 1, Comp<GDABlackHole>().attractSpeed * Host.Commands.Frame * 1.01f);
    }

    [Fact]
    public void J22_PointDroidScalesPtGains()
    {
        Player player = FlyWith("PtModifier Droid");
        var droid = (Player.EqupmentDroid)player.FindItem("PtModifier Droid");
        // The droid is switched on, and PT is saved only after it has had 0.5 s to start.
        Run("wait 2", "tap Droid1", "wait 0.5");
        int pt = player.PT;
        var rock = Spawn("Asteroid", Ship + new Vector3(60, 0, 600)).GetComponentInChildren<GameDamagerAsteroid>();
        // hp 10 lets the laser kill the rock within 1.5 s, and loot chance 0 keeps loot from
        // adding PT.
        rock.hp = 10;
        rock.lootChance = 0;
        Run("wait 0.1", "tap LaserButton", "wait 1.5");
        Assert.True(rock == null);
        // The gain is rounded with Mathf.RoundToInt, which rounds halves to even: pt 15 with
        // modifier 1.5 gives 22.5, which becomes 22.
        Assert.Equal(pt + Mathf.RoundToInt(rock.pt * droid.pointModifier), player.PT);
    }

    [Fact]
    public void J22_ShieldPassesOnlyWhatItCannotHold()
    {
        Player player = FlyWith("HpModifier Droid");
        ((Player.EqupmentDroid)player.FindItem("HpModifier Droid")).hp = 15;
        Run("wait 2", "tap Droid1", "wait 0.5");
        int hp = player.curHP;
        // Spawned 60 units ahead so that it runs into the ship within the next second.
        var rock = Spawn("Asteroid", Ship + Vector3.forward * 60).GetComponentInChildren<GameDamagerAsteroid>();
        Run("wait 1");
        // The shield holds 15 and only the rest gets through, rounded up: a collision damage of
        // 20.5 leaves 5.5, which costs 6 hp.
        Assert.Equal(hp - Mathf.CeilToInt(rock.colisionDamag - 15), player.curHP);
    }

    [Fact]
    public void J22_AttackerDroidHomesByItsChanceToHitAndScattersOtherwise()
    {
        ((Player.EqupmentDroid)FlyWith("Attacker Droid").FindItem("Attacker Droid")).time = 45;
        // The droid's time is set to 45 before this, so it keeps firing through the 1350 waits of
        // 0.03 s, about 40.5 s.
        Run("wait 2", "tap Droid1");
        var shots = new HashSet<GDAMissle>();
        int homing = 0, scattered = 0;
        // A droid missile counts as homing if it has a target transform. It counts as scattered if
        // its targetVector lies more than 10 units from every enemy position taken at either end
        // of the frame. Missiles that fit neither case are not counted.
        for (int i = 0; i < 1350; i++)
        {
            // Where the enemies stood as the frame began and ended: a shot aimed at one is not scattered.
            var at = TargetCursor.potentialEnemys.Where(e => e.gObject != null).Select(e => e.gObject.transform.position).ToList();
            Run("wait 0.03");
            at.AddRange(TargetCursor.potentialEnemys.Where(e => e.gObject != null).Select(e => e.gObject.transform.position));
            // shots.Add is true only the first time a missile is seen, so each missile is
            // classified once.
            foreach (GDAMissle m in Driver.Objects.Select(o => o.GetComponent<GDAMissle>()).Where(m => m != null && m.owner == GDAMissle.WeaponOwner.Droid && shots.Add(m)))
                if (m.targetTransform != null) homing++;
                else if (at.All(p => Vector3.Distance(p, m.targetVector) > 10)) scattered++;
        }
        // Both kinds of shot must appear at least once.
        Assert.True(homing > 0 && scattered > 0);
    }

    [Fact]
    public void J23_HpPopupShowsTheHpAdded()
    {
        Player player = FlyWith("PtModifier Droid");
        Run("wait 2", "tap Droid1", "wait 0.5");
        int hp = player.curHP;
        // Takes the first prefab in the loot table that carries GDLHp, then puts a copy 40 units
        // ahead and initialises it.
        GDLHp loot = Mapper.mapper.lootSystem.bd.bd.Select(o => o.prefab.GetComponent<GDLHp>()).First(l => l != null);
        ((GameObject)Object.Instantiate(loot.gameObject, Ship + Vector3.forward * 40, Quaternion.identity)).GetComponent<GDLHp>().Ini();
        Run("wait 0.5");
        // The popup is found by its prefab name plus Unity's "(Clone)" suffix. Its text must be
        // the hp actually gained, so going from 80 to 100 hp reads "20 HP".
        Assert.Equal((player.curHP - hp) + " HP", GameObject.Find(loot.dieBlow[0].name + "(Clone)").GetComponent<exSpriteFont>().text);
    }
}
