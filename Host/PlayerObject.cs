// The Player as both the hangar and the flight scenes hold it: the catalogue, and the handler
// components whose settings a scene gives them (the distances at which universes open).
using UnityEngine;

namespace Host
{
    public static class PlayerObject
    {
        public static Player Build()
        {
            var go = new GameObject("Player");
            var trucker = go.AddComponent<THLongDistanceTrucker>();
            var totalKm = go.AddComponent<LBTotalKM>();
            trucker.totalKM = totalKm;
            trucker.bronzUnivers = "Charybdis Constellation";
            trucker.silverUnivers = "Echidna Constellation";
            trucker.goldUnivers = "Tiphon Constellation";
            trucker.bronzVal = 500;
            trucker.silverVal = 1000;
            trucker.goldVal = 2000;
            totalKm.tableID = "TotalKM";
            var player = go.AddComponent<Player>();
            player.content = Resources.Load<Content>("Content");
            player.atlas = ScriptableObject.CreateInstance<exAtlas>();
            return player;
        }
    }
}
