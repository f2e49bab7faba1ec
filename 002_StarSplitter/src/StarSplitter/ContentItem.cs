/*
 * Serializable data records describing the game's store and unlock content. The ContentItem base
 * carries a display name, an icon name, a per-store item id for each of three stores, a money
 * cost, a point cost, and the names of purchase and unlock triggers. Each subclass adds the stats
 * for one kind of content: ship, world, equipment, armor, weapon, laser, universe, droid,
 * achievement, vendor or mission. Weapons and lasers chain through EquipmentContentActivatedItem,
 * and droids derive from it as well. The classes hold only fields with initial values and no
 * behaviour, so whatever deserializes them decides their contents.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using StarSplitter;


namespace StarSplitter
{
	[System.Serializable]
	public class ContentItem
	{
		public string name = string.Empty;
        public string iconName = string.Empty;
        public string gPlayItemId = string.Empty;
        public string appStoreItemId = string.Empty;
        public string samsungItemId = string.Empty;
        /// <summary>
        /// Both costs start at -1 rather than 0, so an entry with no cost given differs from a free
        /// one; the code that reads them decides what a negative value means.
        /// </summary>
        public float maneyCost = -1f;
        public int pointCost = -1;
        /// <summary>
        /// These hold trigger names, not trigger objects; if they are looked up through
        /// ContentTrigger.IsActive, the empty default gives false.
        /// </summary>
        public string purchaseTrigger = string.Empty;
        public string unlockTrigger = string.Empty;
        public string description = string.Empty;
        public string purchaseDescroption = string.Empty;
        public string unlockDescription = string.Empty;
	}
    [System.Serializable]
    public class ShipContentItem : ContentItem
    {
        public float hp = 0;
        public float protection = 0;
        public int weaponCount = 0;
        public int droidCount = 0;
        public float maxSpeed = 0;
        public string laser = null;
    }
    [Serializable]
    public class WorldContentItem : ContentItem
    {
        public int scene = 0;
        public string[] missions = null;
    }
    [Serializable]
    public class EquipmentContentItem : ContentItem
    {
        /// <summary>
        /// The list starts empty rather than null, so it can be iterated without a null check
        /// unless deserialization replaces it with null.
        /// </summary>
        public List<string> ships = new List<string>();
    }
    [Serializable]
    public class EquipmentContentActivatedItem : EquipmentContentItem
    {
        public float countdown = 0;
        /// <summary>
        /// Nine independent per-barrel flags, all off by default.
        /// </summary>
        public bool barrel1 = false;
        public bool barrel2 = false;
        public bool barrel3 = false;
        public bool barrel4 = false;
        public bool barrel5 = false;
        public bool barrel6 = false;
        public bool barrel7 = false;
        public bool barrel8 = false;
        public bool barrel9 = false;
        public string misslePrefab = null;
    }
    [System.Serializable]
    public class ArmorContentItem : EquipmentContentItem
    {
        public float hp = 0;
        public float protection = 0;
    }
    [System.Serializable]
    public class WeaponContentItem : EquipmentContentActivatedItem
    {
        public float damag = 0;
        public float speed = 0;
        public int ammoMax = 0;
        public int ammoIni = 0;
        public int ammoCost = 0;
    }
    [System.Serializable]
    public class LaserContentItem : WeaponContentItem
    {
        public string nextUpgrade = null;   
    }
    [System.Serializable]
    public class UniverseContentItem : ContentItem
    {     
        /// <summary>
        /// Three values packed into one Vector3; the code here does not give meaning to its
        /// components.
        /// </summary>
        public Vector3 difficulty = Vector3.zero;
        public float ptPerTic = 0;
        public string firstBCG = string.Empty;
        public string spownBD = string.Empty;
        public string lootBD = string.Empty;  
    }
	[System.Serializable]
	public class DroidContentItem : EquipmentContentActivatedItem {
        public float time = 0; 
        public float hp = 0;
        public string weapon = string.Empty;
        /// <summary>
        /// This field has no initializer, so it holds the enum's default (zero) value until it is
        /// assigned.
        /// </summary>
        public DroidType type;
        public float accuracy = 0;
        public float recoverPassHp = 0;
        public float recoverPassTime = 0;
        public float protection = 0;
        public float attackModifier = 0;
        public float timeModifier = 0;
        public float pointModifier = 0;
        public float lootingModifier = 0;
        public float snaptargetModifier = 0;
        public float speedModifier = 0;
    }
    [Serializable]
    public class AchivePackContent
    {
        public string name = string.Empty;
        /// <summary>
        /// Each tier is created at construction, so a freshly built pack has no null tier.
        /// </summary>
        public AchiveContent bronz = new AchiveContent();
        public AchiveContent silver = new AchiveContent();
        public AchiveContent gold = new AchiveContent();
    }
	[Serializable]
	public class AchiveContent : ContentItem
    {
    }
    [System.Serializable]
    public class VendorContent : ContentItem
    {
        public bool hiding = false;
    }
    [System.Serializable]
    public class MissionContent : ContentItem
    {
        public int award = 0;
        public float chanceToBorn = 0;
        public string iconUrl = null;
        public int author = -1;
        public bool avaleble = true;
        /// <summary>
        /// Starts as an empty list of ints rather than null.
        /// </summary>
        public List<int> respects = new List<int>();
    }
}
