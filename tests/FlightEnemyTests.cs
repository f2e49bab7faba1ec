using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies and droids (J21, J22): their timers and handlers when weapons and the flight's end reach them.
public partial class FlightTests
{
    /// <summary>Spawns that enemy in attack range; after a second of its attack, turns its AI off and on, as a White Bomb or a Black Hole does.</summary>
    static T AttackingEnemyWhoseAiComesBack<T>(string prefab) where T : GDAFlying
    {
        Fly(p => p.curHP = 100000);
        var enemy = Spawn(prefab, Ship + Vector3.forward * 1400).GetComponentInChildren<T>();
        Run("wait 1");
        ((IIntellectual)enemy).AiEnabled = false;
        ((IIntellectual)enemy).AiEnabled = true;
        return enemy;
    }

    [Fact]
    public void J21_EnemyWhoseAiComesBackKeepsItsWholeAttackTime()
    {
        // The Destroyer fires every 2 s until its attackTime (5 s) is over, then rams.
        var destroyer = AttackingEnemyWhoseAiComesBack<GDAEnemyDestroyer>("Destroyer");
        System.Func<IEnumerable<GDAMissle>> itsShots = () => Driver.Objects.Select(o => o.GetComponent<GDAMissle>()).Where(m => m != null && m.emiter == destroyer.transform);
        var shots = new HashSet<GDAMissle>(itsShots());
        int before = shots.Count;
        for (int i = 0; i < 45; i++)
        {
            Run("wait 0.1");
            shots.UnionWith(itsShots());
        }
        // Fired 1 s and 3 s after its AI came back.
        Assert.Equal(2, shots.Count - before);

        // The Agressive dives past the ship and comes back ahead of it until its attackTime (10 s here) is over.
        var agressive = AttackingEnemyWhoseAiComesBack<GDAEnemyAgressive>("Agressive");
        agressive.attackTime = 10;
        Run("wait 7");
        var ahead = new List<float>();
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.1");
            ahead.Add(agressive.root.transform.position.z - Ship.z);
        }
        Assert.Contains(ahead, z => z > 0);
    }

    [Fact]
    public void J22_ShieldBrokenByAHitDiesOnceWhenTheFlightEnds()
    {
        Player player = FlyWith("HpModifier Droid");
        ((Player.EqupmentDroid)player.FindItem("HpModifier Droid")).hp = 15;
        Run("wait 2", "tap Droid1", "wait 0.5");
        var shield = GameObject.Find("HpModifier Droid").GetComponent<GDADriodShield>();
        int deaths = 0;
        shield.OnDie += d => deaths++;
        Spawn("Asteroid", Ship + Vector3.forward * 60);
        Run("wait 1");
        Assert.True(shield == null);
        Die();
        Assert.Contains(Player.TriggerHandlerEventArgument.EventType.GameEnd, events);
        Assert.Equal(1, deaths);
    }
}
