// The Player as both the hangar and the flight scenes hold it: the catalogue, and the handler
// components whose settings a scene gives them (the distances at which universes open).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class PlayerObject
    {
        public static Player Build()
        {
            var go = new GameObject("Player");
            var trucker = Tiers<THLongDistanceTrucker>(go, 20, 50, 100);
            var totalKm = go.AddComponent<LBTotalKM>();
            trucker.totalKM = totalKm;
            trucker.bronzUnivers = "Charybdis Constellation";
            trucker.silverUnivers = "Echidna Constellation";
            trucker.goldUnivers = "Tiphon Constellation";
            totalKm.tableID = "TotalKM";
            // Counts of kills and pick-ups, and km flown, at which each achievement's tiers are won.
            Tiers<THFigther>(go, 20, 100, 500);
            Tiers<THKiller>(go, 10, 25, 50);
            Tiers<THLucky>(go, 5, 15, 30);
            Tiers<THRam>(go, 10, 50, 200);
            Tiers<THSpaceCleaner>(go, 50, 200, 1000);
            Tiers<THSpaceWiper>(go, 10, 25, 50);
            Tiers<THImpetuous>(go, 2, 5, 10);
            Tiers<THInterpid>(go, 2, 5, 10);
            Tiers<THLessSpeed>(go, 2, 5, 10);
            Tiers<THNimble>(go, 2, 5, 10);
            Tiers<THPeacekeeper>(go, 2, 5, 10);
            Tiers<THSurvivable>(go, 3, 8, 15);
            // Armor tiers and the droid collector's droids from the catalogue; the missions' zone, weapons and goals.
            var ironclad = go.AddComponent<THIronclad>();
            ironclad.bronzArmors = new List<string> { "Light Armor" };
            ironclad.silverArmors = new List<string> { "Heavy Armor" };
            ironclad.goldDArmors = new List<string> { "Light Armor", "Heavy Armor" };
            var explorer = go.AddComponent<THMExploration>();
            explorer.zomeName = "TriggerZone";
            explorer.goal = 2;
            var hunter = go.AddComponent<THMHuntNCheck>();
            hunter.itemNames = new List<string> { "Laser", "Laser Mk2", "Mega Laser" };
            hunter.goal = 5;
            var fieldTest = go.AddComponent<THMUseItem>();
            fieldTest.itemNames = new List<string> { "Rocket", "Fasthawk" };
            fieldTest.goal = 5;
            go.AddComponent<THMAdditionalLoot>().goal = 5;
            go.AddComponent<THUseGroupDroids>().itemNames = new List<string> { "Attacker Droid", "AttackModifier Droid", "Healer Droid",
                "Reanimator Droid", "HpModifier Droid", "Speeder Droid", "Stealth Droid", "TimeScaler Droid", "LootModifier Droid", "PtModifier Droid" };
            var player = go.AddComponent<Player>();
            player.content = Resources.Load<Content>("Content");
            player.atlas = ScriptableObject.CreateInstance<exAtlas>();
            return player;
        }

        static T Tiers<T>(GameObject go, float bronz, float silver, float gold) where T : TriggerHandlerAchive
        {
            T handler = go.AddComponent<T>();
            handler.bronzVal = bronz;
            handler.silverVal = silver;
            handler.goldVal = gold;
            return handler;
        }
    }
}
