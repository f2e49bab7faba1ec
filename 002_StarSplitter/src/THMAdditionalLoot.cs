/*
 * For the length of a game, registers an extra loot source built from bd and chance with the map's
 * loot system and removes it at game end. Each GDLAdditional pickup named lootName adds its
 * lootCount to progress. In the OneSesion cycle, the value restarts on entering the hangar.
 */
using UnityEngine;

public class THMAdditionalLoot:TriggerHandlerMission {

	public SpownObjectsBD bd;
	LootSystem.AdditionalBD additionalBD;
	public float chance = 100;

	public string lootName = "Wolf's tail";

	public override void OnGameStart() {
		additionalBD = new LootSystem.AdditionalBD(bd,chance);
		Mapper.mapper.lootSystem.additionalBds.Add(additionalBD);
	}

	public override void OnGameEnd() {
		if (additionalBD!=null)
			Mapper.mapper.lootSystem.additionalBds.Remove(additionalBD);
	}

	public override void OnGetLoot(GameDamager lootDamager) {
		if (lootDamager==null)
			return;

		if (!(lootDamager is GDLAdditional))
			return;

		var additionalLoot = lootDamager as GDLAdditional;

		if (additionalLoot.lootName==lootName) {
			progressValue = (progressValue+additionalLoot.lootCount);
			progressMax = Mathf.Max(progressMax,progressValue);

			CheckTrigger();
		}
	}

	#region Overrides

	public override void OnAngarStart() {
		switch (cycle) {
			case Cycle.All:
				break;
			case Cycle.OneSesion:
				progressValue = 0;
				break;
		}
	}

	#endregion
}
