using System.Linq;
using UnityEngine;
using Xunit;

// Weapons and droids (J21, J22): what they pay and how they move their targets.
public partial class FlightTests
{
    [Fact]
    public void J21_ThunderPaysEachStationPartOnce()
    {
        Player player = Fly(p => p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Lightning Thunder"));
        Spawn("Station", Ship + new Vector3(80, 0, 400), 6);
        var parts = TargetCursor.potentialEnemys.Select(e => e.gObject).Distinct().ToList();
        int pt = player.PT;
        Run("wait 2", "tap RocketButton", "wait 0.5");
        var killed = parts.Where(p => p == null).ToList();
        Assert.NotEmpty(killed);
        Assert.Equal(pt + killed.Sum(p => p.pt), player.PT);
    }

    [Fact]
    public void J21_TelekinesisPaysAHeldKillOnceAndThrowsAhead()
    {
        Player player = Fly(p => p.angar.ships[0].weapons[0] = (Player.EquipmentWeapon)p.FindItem("Telekinesis"));
        var held = Spawn("Flyer", Ship + new Vector3(0, 0, 600)).GetComponentInChildren<GDAFlying>();
        held.hp = 1;
        held.lootChance = 0;
        Run("wait 2", "tap RocketButton", "wait 1");
        Assert.Equal(GameDamager.ConflictSide.Undead, held.side);
        int pt = player.PT;
        Run("tap LaserButton", "wait 2");
        Assert.True(held == null);
        Assert.Equal(pt + held.pt, player.PT);

        var enemy = Spawn("Flyer", Ship + new Vector3(0, 0, 600)).GetComponentInChildren<GDAFlying>();
        Run("wait 1", "tap RocketButton", "wait 3");
        float ahead = enemy.transform.position.z - Ship.z;
        Assert.True(ahead > 0);
        // Thrown after actionTime: it flies on ahead of the ship, not back to the origin.
        Run("wait 0.5");
        Assert.True(enemy.transform.position.z - Ship.z > ahead);
    }

    [Fact]
    public void J22_PointDroidScalesPtGains()
    {
        Player.EqupmentDroid droid = null;
        Player player = Fly(p =>
        {
            droid = (Player.EqupmentDroid)p.FindItem("PtModifier Droid");
            p.angar.ships[0].droids.Clear();
            p.angar.ships[0].droids.Add(droid);
        });
        Run("wait 2", "tap Droid1", "wait 0.5");
        int pt = player.PT;
        var rock = Spawn("Asteroid", Ship + new Vector3(60, 0, 600)).GetComponentInChildren<GameDamagerAsteroid>();
        rock.hp = 10;
        rock.lootChance = 0;
        Run("wait 0.1", "tap LaserButton", "wait 1.5");
        Assert.True(rock == null);
        Assert.Equal(pt + Mathf.RoundToInt(rock.pt * droid.pointModifier), player.PT);
    }
}
