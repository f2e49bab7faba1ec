/*
 * Stores game content as an asset: one serializable collector groups a content list for each kind
 * of item plus a single trigger object, so they are edited and saved together.
 */
using UnityEngine;
using System.Collections.Generic;
using StarSplitter;

public class Content : ScriptableObject
{
	public ContentCollector collector;
}

[System.Serializable]
public class ContentCollector
{
	public List<ShipContentItem> ships;
	public List<ArmorContentItem> armors;
	public List<WeaponContentItem> weapons;
	public List<LaserContentItem> lasers;
	public List<DroidContentItem> droids;
	public ContentTrigger triggers;
	public List<AchivePackContent> achives;
	public List<VendorContent> vendors;
	public List<MissionContent> missions;
	public List<UniverseContentItem> universes;
}
