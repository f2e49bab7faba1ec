using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops loot where things die: a roll against the chance (percent, times lootMultyplier) picks
/// from the loot table an entry that fits the weight; mission tables roll on their own.
/// </summary>
public class LootSystem : MonoBehaviour
{
	public class AdditionalBD
	{
		public SpownObjectsBD bd;
		public float chance;

		public AdditionalBD(SpownObjectsBD bd, float chance)
		{
			this.bd = bd;
			this.chance = chance;
		}
	}

	public static float lootMultyplier = 1f;

	public SpownObjectsBD bd;
	/// <summary>Droids picked up in this flight.</summary>
	public List<Player.EqupmentDroid> droids = new List<Player.EqupmentDroid>();
	public List<AdditionalBD> additionalBds = new List<AdditionalBD>();

	void Awake()
	{
		lootMultyplier = 1f;
	}

	public void Looting(float chance, float weight, Vector3 pos)
	{
		if (Random.Range(0f, 100f) < chance * lootMultyplier)
			Spown(bd, weight, pos);
		foreach (AdditionalBD extra in additionalBds.ToArray())
			if (Random.Range(0f, 100f) < extra.chance)
				Spown(extra.bd, weight, pos);
	}

	void Spown(SpownObjectsBD table, float weight, Vector3 pos)
	{
		if (table == null)
			return;
		table.tic = true;
		SpownObjectsBD.SpownObject entry = table.GetSpownObj(weight, 0f, Tic.TicFromUnit(pos.z));
		if (entry == null || entry.prefab == null)
			return;
		GameObject spawned = Instantiate(entry.prefab, pos, Quaternion.identity) as GameObject;
		if (spawned == null)
			return;
		foreach (GameDamagerLoot loot in spawned.GetComponentsInChildren<GameDamagerLoot>())
		{
			GDLAmmo ammo = loot as GDLAmmo;
			if (ammo != null)
			{
				ammo.Weight = entry.width;
				ammo.MinWeight = entry.minWidth;
				ammo.MaxWeight = entry.maxWidth;
			}
			loot.Ini();
			TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(loot));
		}
	}
}
