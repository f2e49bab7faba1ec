/*
 * Lights each distinct barrel of the current ship with an effect for the droid's life. Ini reads
 * the ship's ShipMapper and spawns one effect per barrel, parented to the ship so it follows; Die
 * destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class GDADroidAttackModifier : GDADroid
{
	public GameObject barelIlluminationPrefab;
	
	private ShipMapper mapper;

	private List<GameObject> barrelParticles;
	
	public override void Ini ()
	{
		base.Ini ();
		// mapper has to be set before BarrelsFromMapper is read, since the getter dereferences it.
		mapper = Mapper.mapper.curShip.GetComponent<ShipMapper>();
		
		barrelParticles = new List<GameObject>();
		
		var barrels = BarrelsFromMapper;
		
		foreach (Transform currBarrel in barrels)
		{
			GameObject barrelParticle = Instantiate(barelIlluminationPrefab, currBarrel.transform.position, Quaternion.identity) as GameObject;
			if (barrelParticle != null)
			{
				barrelParticle.transform.parent = Mapper.mapper.curShip.transform;
				barrelParticles.Add(barrelParticle);
			}
		}
	}
	
	/// <summary>
	/// Non-null barrel1 to barrel9 in order, skipping any that repeats an earlier slot, so a
	/// transform shared by two slots gets one effect.
	/// </summary>
	List<Transform> BarrelsFromMapper
	{
		get
		{
			List<Transform> barrels = new List<Transform>();
			if (mapper.barrel1 != null && !barrels.Contains(mapper.barrel1))
				barrels.Add(mapper.barrel1);
			if (mapper.barrel2 != null && !barrels.Contains(mapper.barrel2))
				barrels.Add(mapper.barrel2);
			if (mapper.barrel3 != null && !barrels.Contains(mapper.barrel3))
				barrels.Add(mapper.barrel3);
			if (mapper.barrel4!= null && !barrels.Contains(mapper.barrel4))
				barrels.Add(mapper.barrel4);
			if (mapper.barrel5 != null && !barrels.Contains(mapper.barrel5))
				barrels.Add(mapper.barrel5);
			if (mapper.barrel6 != null && !barrels.Contains(mapper.barrel6))
				barrels.Add(mapper.barrel6);
			if (mapper.barrel7 != null && !barrels.Contains(mapper.barrel7))
				barrels.Add(mapper.barrel7);
			if (mapper.barrel8 != null && !barrels.Contains(mapper.barrel8))
				barrels.Add(mapper.barrel8);
			if (mapper.barrel9 != null && !barrels.Contains(mapper.barrel9))
				barrels.Add(mapper.barrel9);
			
			return barrels;
		}
	}
	
	public override void Die ()
	{
		// barrelParticles is null until Ini creates it.
		if(barrelParticles != null)
		{
			foreach (var barrelParticle in barrelParticles)
			{
				Destroy(barrelParticle);
			}
		}
		base.Die ();
	}
}
