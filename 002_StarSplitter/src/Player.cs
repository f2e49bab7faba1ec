/*
 * Keeps the player's whole progress in memory and on disk. Awake builds typed items from the
 * content catalogue by copying fields through reflection, and gets a handler component for each
 * single trigger that names one. It then loads the save file over that, derives item states from
 * triggers and ship fittings, sets the starting HP, and registers the handlers with the static
 * publisher before raising AppStart. OnDestroy ends a running flight, saves, and unregisters this
 * player's handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using StarSplitter;
using ET = Player.TriggerHandlerEventArgument.EventType;

/// <summary>
/// The player's progress: the items built from the Content catalogue, points, equipment per ship,
/// missions, vendors, achievements and the triggers with their handlers. Built and loaded in Awake,
/// saved by SaveOnDisk and when the level goes.
/// </summary>
public class Player : MonoBehaviour
{
	#region Items
	public class Item
	{
		public enum AvalibleState { Locked, OnSale, Purchased, Equiped }
		public string name, localizedName, textureName, description, purchaseDescroption, unlockDescription;
		public string purchaseTrigger, unlockTrigger, gPlayItemId;
		public exAtlas atlas;
		public float costIAP;
		public int costPoints;
		AvalibleState state;
		public AvalibleState State
		{
			get { return state; }
			// Changed runs only on a real change, so setting the same state again does not restyle
			// a store slot.
			set { bool changed = state != value; state = value; if (changed) Changed(); }
		}
		protected virtual void Changed() { }
	}

	public class EquipmentItem : Item
	{
		public enum EquipmentType { Weapon, Armor, Droid, Laser, Arbalet }
		public EquipmentType type;
		public List<string> ships = new List<string>();
		public StoreSlot slot;
		/// <summary>
		/// An item with a null ships list fits no ship.
		/// </summary>
		public bool AvalibleToShip(string shipName) { return ships != null && ships.Contains(shipName); }
		// The store slot showing the item restyles itself when its state changes.
		protected override void Changed() { if (slot != null) slot.RebuildSlot(); }
	}

	public class EqupmentActiatedItem : EquipmentItem
	{
		public float countdown, timer;
		public bool barrel1, barrel2, barrel3, barrel4, barrel5, barrel6, barrel7, barrel8, barrel9;
		public GameObject misslePrefab;
	}

	public class EquipmentDamager : EqupmentActiatedItem { public float damag, speed; }

	public class EquipmentWeapon : EquipmentDamager { public int curAmmo, maxAmmo, costAmmo; }

	public class EqupmentLaser : EquipmentWeapon { public string nextUpgrade; }

	public class EqupmentDroid : EqupmentActiatedItem
	{
		public float time, hp, chanceToHit, recoverPassHp, recoverPassTime;
		public float attackModifier, timeModifier, pointModifier, lootingModifier, speedModifier;
		public DroidType droidType;
		public EquipmentWeapon weapon;
		public bool gameActive;
	}

	public class EqupmentArmor : EquipmentItem { public float hp; }

	public class Ship : Item
	{
		public float hp;
		public List<EquipmentWeapon> weapons;
		public List<EqupmentDroid> droids;
		public EqupmentArmor armor;
		public EqupmentLaser laser;
	}

	public class Universe : Item
	{
		public Vector3 difficulty;
		public float ptPerTic;
	}

	public class Vendor : Item { public int reputation; }

	public class Mission : Item
	{
		public class Respect { public Vendor vendor; public int points; }
		public int award;
		public float chanceToBorn;
		public bool avaleble;
		public Vendor author;
		public List<Respect> respects = new List<Respect>();
	}

	public class Achive : Item { }

	public class AchivePack
	{
		public string name;
		public Achive bronz, silver, gold;
		/// <summary>
		/// Saved by pack name in the watched list.
		/// </summary>
		public bool Watch;
	}

	public class Inventory
	{
		public List<EquipmentWeapon> weapons = new List<EquipmentWeapon>();
		public List<EqupmentLaser> lasers = new List<EqupmentLaser>();
		public List<EqupmentArmor> armors = new List<EqupmentArmor>();
		public List<EqupmentDroid> droids = new List<EqupmentDroid>();
	}

	public class Angar
	{
		public List<Ship> ships = new List<Ship>();
		public Inventory inventory = new Inventory();
		public List<Universe> universes = new List<Universe>();
	}
	#endregion

	#region Requests and publishers
	public enum BuyRequestState { Approved, Declined, Waiting, Error }
	public delegate void BuyRequst(BuyRequestState state);
	public delegate void BuyAmmoRequst(bool ok, int count);

	public class SyncArgument : EventArgs { }

	public class TriggerHandlerEventArgument : EventArgs
	{
		public enum EventType { AppStart, AngarStart, AngarUpdate, AngarEnd, GameStart, GameUpdate, GameEnd, DestroyObj, SetDamag, GetDamag, GetLoot, UseItem, EqupItem, BuyItem, CompliteMission, CompliteAchive }
		public EventType type;
		public Item item;
		public float count;
		public GameDamager damagerEmiter;
	}

	/// <summary>
	/// Each event calls its On… on every active handler of the live players, then raises
	/// RaiseTriggerHandlerEvent.
	/// </summary>
	public class TriggerHandlerPublesher
	{
		public event EventHandler<TriggerHandlerEventArgument> RaiseTriggerHandlerEvent;
		/// <summary>
		/// Filled by each Player's Awake and pruned by its OnDestroy; it is internal so Player can
		/// edit it directly.
		/// </summary>
		internal readonly List<TriggerHandler> handlers = new List<TriggerHandler>();
		/// <summary>
		/// Set by GameStart and cleared by the first GameEnd, so a GameEnd before any GameStart
		/// does nothing.
		/// </summary>
		bool inGame;

		void Raise(ET type, Action<TriggerHandler> on, Item item = null, float count = 0, GameDamager emiter = null)
		{
			// Iterates over a copy, so a callback may change the handler list. Inactive handlers
			// are skipped, and the event fires afterwards in every case.
			foreach (TriggerHandler h in handlers.ToArray())
				if (!ReferenceEquals(h, null) && h.Active) on(h);
			EventHandler<TriggerHandlerEventArgument> e = RaiseTriggerHandlerEvent;
			if (e != null) e(this, new TriggerHandlerEventArgument { type = type, item = item, count = count, damagerEmiter = emiter });
		}

		public void AppStart() { Raise(ET.AppStart, h => h.OnAppStart()); }
		public void AngarStart() { Raise(ET.AngarStart, h => h.OnAngarStart()); }
		public void AngarUpdate() { Raise(ET.AngarUpdate, h => h.OnAngarUpdate()); }
		public void AngarEnd() { Raise(ET.AngarEnd, h => h.OnAngarEnd()); }
		public void GameStart() { inGame = true; Raise(ET.GameStart, h => h.OnGameStart()); }
		public void GameUpdate() { Raise(ET.GameUpdate, h => h.OnGameUpdate()); }
		/// <summary>Once a flight, however it ends: by death, or by its scene going.</summary>
		public void GameEnd() { if (!inGame) return; inGame = false; Raise(ET.GameEnd, h => h.OnGameEnd()); }
		public void DestroyObj(GameDamager emiter, GameDamager target) { Raise(ET.DestroyObj, h => h.OnDestroyObj(emiter, target), null, 0, emiter); }
		public void SetDamag(GameDamager emiter, GameDamager target, float count) { Raise(ET.SetDamag, h => h.OnSetDamag(emiter, target, count), null, count, emiter); }
		public void GetDamag(GameDamager damager, float count) { Raise(ET.GetDamag, h => h.OnGetDamag(damager, count), null, count, damager); }
		public void GetLoot(GameDamager lootDamager) { Raise(ET.GetLoot, h => h.OnGetLoot(lootDamager), null, 0, lootDamager); }
		public void UseItem(Item item) { Raise(ET.UseItem, h => h.OnUseItem(item), item); }
		public void EqupItem(EquipmentItem item) { Raise(ET.EqupItem, h => h.OnEqupItem(item), item); }
		public void BuyItem(Item item, int count) { Raise(ET.BuyItem, h => h.OnBuyItem(item, count), item, count); }
		public void CopliteMission(Mission mission) { Raise(ET.CompliteMission, h => h.OnCompliteMission(mission), mission); }
		public void CompliteAchive(Achive achive) { Raise(ET.CompliteAchive, h => h.OnCompliteAchive(achive), achive); }
	}

	public class SyncPublesher
	{
		public event EventHandler<SyncArgument> RaiseSyncEvent;
		public void Synced()
		{
			EventHandler<SyncArgument> e = RaiseSyncEvent;
			if (e != null) e(this, new SyncArgument());
		}
	}

	/// <summary>
	/// A static multiplier that the PT setter applies to gains only; a value of 1 leaves gains
	/// unchanged.
	/// </summary>
	public static float ptFactor = 1;
	/// <summary>
	/// These are static, so handlers from every Player object publish through one shared list.
	/// </summary>
	public static readonly TriggerHandlerPublesher triggerHandlerPublesher = new TriggerHandlerPublesher();
	public static readonly SyncPublesher syncPublesher = new SyncPublesher();
	#endregion

	public Content content;
	public exAtlas atlas;
	// Prefabs named by the catalogue's misslePrefab strings.
	public List<GameObject> prefabs = new List<GameObject>();

	public Angar angar = new Angar();
	public GameTriggers triggers = new GameTriggers();
	public List<AchivePack> achives = new List<AchivePack>();
	public List<Mission> missions = new List<Mission>();
	public List<Vendor> vendors = new List<Vendor>();
	public int curHP;
	/// <summary>
	/// While this is true, SaveOnDisk does nothing.
	/// </summary>
	public bool dontSave;

	/// <summary>
	/// This player's handler components, at most one per type, as found or added by Handler; they
	/// are saved by type name.
	/// </summary>
	readonly List<TriggerHandler> handlers = new List<TriggerHandler>();
	int pt;

	/// <summary>Gains are scaled by ptFactor (the point droid); spending is not.</summary>
	public int PT
	{
		get { return pt; }
		// With pt at 100 and ptFactor at 1.5, setting PT = 120 gives 100 + round(20 × 1.5) = 130,
		// while PT = 80 sets 80 directly.
		set { int gain = value - pt; pt = gain > 0 ? pt + Mathf.RoundToInt(gain * ptFactor) : value; }
	}

	public string CurUniverse
	{
		get
		{
			int i = PlayerPrefs.GetInt("curUniverse", 0);
			// Returns an empty string when the stored index is out of range, for example when
			// there are no universes.
			return i >= 0 && i < angar.universes.Count ? angar.universes[i].name : string.Empty;
		}
	}

	void Awake()
	{
		// Blocks SaveOnDisk until setup ends, so nothing called while building and loading writes
		// a partial save.
		dontSave = true;
		if (content != null && content.collector != null) Build(content.collector);
		// Load runs after Build because it matches saved values to the built items and handlers by
		// name.
		Load();
		foreach (Mission m in missions)
		{
			// The handler of a purchased mission's trigger is switched on so that its progress
			// keeps counting.
			TriggerHandler h = HandlerOf(m.purchaseTrigger);
			if (h != null && m.State == Item.AvalibleState.Purchased) h.Active = true;
		}
		// States come from StateOf rather than ChecState, so achievements already earned are not
		// published again as completed at start.
		foreach (Item i in Synced()) i.State = StateOf(i);
		int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
		if (shipIndex >= 0 && shipIndex < angar.ships.Count)
		{
			Ship s = angar.ships[shipIndex];
			// Starting HP is the ship's hp plus its armour's, rounded up: 100 and 25.5 give 126.
			curHP = Mathf.CeilToInt(s.hp + (s.armor != null ? s.armor.hp : 0));
		}
		dontSave = false;
		// Handlers join the shared publisher only after setup, just before AppStart reaches them.
		triggerHandlerPublesher.handlers.AddRange(handlers);
		triggerHandlerPublesher.AppStart();
	}

	void OnDestroy()
	{
		// A flight left without dying ends here if its Mapper has not ended it yet.
		triggerHandlerPublesher.GameEnd();
		SaveOnDisk();
		// Removes exactly this player's handler objects by reference and leaves other players'
		// handlers registered.
		triggerHandlerPublesher.handlers.RemoveAll(h => handlers.Any(m => ReferenceEquals(m, h)));
	}

	#region Catalogue
	// Catalogue names that the items call otherwise; other fields copy by equal name and type.
	static readonly Dictionary<string, string> renames = new Dictionary<string, string>
	{
		{"iconName", "textureName"}, {"maneyCost", "costIAP"}, {"pointCost", "costPoints"}, {"ammoMax", "maxAmmo"},
		{"ammoCost", "costAmmo"}, {"ammoIni", "curAmmo"}, {"accuracy", "chanceToHit"}, {"type", "droidType"},
	};

	/// <summary>
	/// Copies each public field of the source whose name, after renames, exists on T with the same
	/// type, and drops the rest; a pointCost field fills costPoints when both are int. Because type
	/// is renamed to droidType, a catalogue type never reaches EquipmentItem.type, and Equip sets
	/// that afterwards. The string misslePrefab is not copied to the GameObject field of the same
	/// name; it is resolved below by prefab name.
	/// </summary>
	T Make<T>(object from) where T : new()
	{
		T to = new T();
		foreach (FieldInfo f in from.GetType().GetFields())
		{
			string n;
			FieldInfo t = typeof(T).GetField(renames.TryGetValue(f.Name, out n) ? n : f.Name);
			if (t != null && t.FieldType == f.FieldType) t.SetValue(to, f.GetValue(from));
		}
		Item item = to as Item;
		if (item != null)
		{
			item.localizedName = item.name;
			item.atlas = atlas;
		}
		EqupmentActiatedItem a = to as EqupmentActiatedItem;
		EquipmentContentActivatedItem ca = from as EquipmentContentActivatedItem;
		if (a != null && ca != null && !string.IsNullOrEmpty(ca.misslePrefab))
			a.misslePrefab = prefabs.Find(p => p != null && p.name == ca.misslePrefab);
		return to;
	}

	List<T> Equip<T>(IEnumerable<EquipmentContentItem> from, EquipmentItem.EquipmentType type) where T : EquipmentItem, new()
	{
		// A null catalogue list yields an empty list, and each item's equipment type comes from
		// the list it was built from.
		return (from ?? new EquipmentContentItem[0]).Select(c => { T i = Make<T>(c); i.type = type; return i; }).ToList();
	}

	void Build(ContentCollector c)
	{
		vendors = (c.vendors ?? new List<VendorContent>()).Select(v => Make<Vendor>(v)).ToList();
		Inventory inv = angar.inventory;
		inv.weapons = Equip<EquipmentWeapon>(c.weapons, EquipmentItem.EquipmentType.Weapon);
		inv.lasers = Equip<EqupmentLaser>(c.lasers, EquipmentItem.EquipmentType.Laser);
		inv.armors = Equip<EqupmentArmor>(c.armors, EquipmentItem.EquipmentType.Armor);
		inv.droids = Equip<EqupmentDroid>(c.droids, EquipmentItem.EquipmentType.Droid);
		for (int i = 0; i < inv.droids.Count; i++)
			inv.droids[i].weapon = FindItem(c.droids[i].weapon) as EquipmentWeapon;
		angar.ships = (c.ships ?? new List<ShipContentItem>()).Select(s =>
		{
			Ship ship = Make<Ship>(s);
			// Slots start as nulls sized by the catalogue counts: a weaponCount of 2 gives [null,
			// null], to be filled by Load or by equipping.
			ship.weapons = new List<EquipmentWeapon>(new EquipmentWeapon[s.weaponCount]);
			ship.droids = new List<EqupmentDroid>(new EqupmentDroid[s.droidCount]);
			ship.laser = FindItem(s.laser) as EqupmentLaser;
			return ship;
		}).ToList();
		angar.universes = (c.universes ?? new List<UniverseContentItem>()).Select(u => Make<Universe>(u)).ToList();
		missions = (c.missions ?? new List<MissionContent>()).Select(m =>
		{
			Mission mission = Make<Mission>(m);
			// Missions start OnSale, and Load may overwrite that with the saved state.
			mission.State = Item.AvalibleState.OnSale;
			// An author index outside the vendor list leaves the mission without an author.
			mission.author = m.author >= 0 && m.author < vendors.Count ? vendors[m.author] : null;
			// Respect points pair with vendors by position, and points beyond the vendor count are
			// dropped: [5, 3, 9] with two vendors gives 5 and 3.
			mission.respects = m.respects.Take(vendors.Count).Select((p, i) => new Mission.Respect { vendor = vendors[i], points = p }).ToList();
			return mission;
		}).ToList();
		achives = (c.achives ?? new List<AchivePackContent>()).Select(a => new AchivePack
		{
			name = a.name, bronz = Make<Achive>(a.bronz), silver = Make<Achive>(a.silver), gold = Make<Achive>(a.gold)
		}).ToList();

		ContentTrigger ct = c.triggers ?? new ContentTrigger();
		foreach (ContentTrigger.TriggerSingle t in ct.singleTriggers)
			triggers.singleTriggers.Add(new GameTriggers.TriggerSingle { name = t.name, state = t.state, disciption = t.disciption, handler = Handler(t.hendler, t.name) });
		foreach (ContentTrigger.TriggerMulty t in ct.multyTrigers)
			triggers.multyTrigers.Add(new GameTriggers.TriggerMulty { name = t.name, triggerList = t.triggerList.ToList(), disciption = t.disciption });
		foreach (ContentTrigger.TriggerAlternatives t in ct.alternativeTrigers)
			triggers.alternativeTrigers.Add(new GameTriggers.TriggerAlternatives { name = t.name, triggerList = t.triggerList.ToList(), disciption = t.disciption });

		// A pack names its tiers' triggers, which its achievement handler sets.
		foreach (AchivePack p in achives)
		{
			// Only packs whose bronze trigger has an achievement handler are wired, and trigger
			// names already set on that handler are kept.
			TriggerHandlerAchive h = HandlerOf(p.bronz.unlockTrigger) as TriggerHandlerAchive;
			if (h == null) continue;
			h.triggerBronz = Or(h.triggerBronz, p.bronz.unlockTrigger);
			h.triggerSilver = Or(h.triggerSilver, p.silver.unlockTrigger);
			h.triggerGold = Or(h.triggerGold, p.gold.unlockTrigger);
		}
	}

	/// <summary>
	/// Returns a unless it is null or empty, in which case it returns b.
	/// </summary>
	static string Or(string a, string b) { return string.IsNullOrEmpty(a) ? b : a; }

	/// <summary>
	/// The handler component named by a trigger: one of that type already on this object or its
	/// children, else a new one here. Single-trigger handlers learn their trigger's name.
	/// </summary>
	TriggerHandler Handler(string typeName, string trigger)
	{
		if (string.IsNullOrEmpty(typeName)) return null;
		// Looks the name up in Player's own assembly, so a handler type must be declared there and
		// named in full.
		Type type = typeof(Player).Assembly.GetType(typeName);
		if (type == null || !typeof(TriggerHandler).IsAssignableFrom(type))
		{
			Debug.LogWarning("No trigger handler " + typeName);
			return null;
		}
		// Reuse order: a handler already registered, then an existing component on this object or
		// its children (inactive ones included), then a new component, so each handler type is
		// registered once per player.
		TriggerHandler h = handlers.FirstOrDefault(x => x.GetType() == type)
			?? GetComponentsInChildren<TriggerHandler>(true).FirstOrDefault(x => x.GetType() == type)
			?? (TriggerHandler)gameObject.AddComponent(type);
		if (!handlers.Contains(h)) handlers.Add(h);
		h.player = this;
		TriggerHandlerMission mh = h as TriggerHandlerMission;
		// Only a handler with no trigger name yet takes this one, so a handler shared by several
		// triggers keeps the first name.
		if (mh != null) mh.trigger = Or(mh.trigger, trigger);
		THUseGroupItems gh = h as THUseGroupItems;
		if (gh != null) gh.triggerName = Or(gh.triggerName, trigger);
		return h;
	}

	TriggerHandler HandlerOf(string trigger)
	{
		// Returns the handler of the first single trigger with this name, or null when none
		// matches.
		GameTriggers.TriggerSingle t = triggers.singleTriggers.FirstOrDefault(s => s.name == trigger);
		return t != null ? t.handler : null;
	}
	#endregion

	#region Items and states
	IEnumerable<EquipmentItem> Equipment()
	{
		Inventory inv = angar.inventory;
		// The order matters for FindItem: when names repeat, a weapon is found before a laser, a
		// laser before armour, and armour before a droid.
		return inv.weapons.Cast<EquipmentItem>().Concat(inv.lasers).Concat(inv.armors).Concat(inv.droids);
	}

	// Items whose state follows the triggers and the ships.
	IEnumerable<Item> Synced()
	{
		// Missions are left out, so their state comes only from buying and loading.
		return Equipment().Cast<Item>().Concat(angar.ships).Concat(angar.universes)
			.Concat(achives.SelectMany(a => new Item[] { a.bronz, a.silver, a.gold }));
	}

	public EquipmentItem FindItem(string name)
	{
		// Null or empty names give null without a search, which Load relies on for empty slots.
		return string.IsNullOrEmpty(name) ? null : Equipment().FirstOrDefault(i => i.name == name);
	}

	public string ShipEqupedItem(EquipmentItem item)
	{
		// Returns the first ship, in hangar order, that holds the item in any slot.
		foreach (Ship s in angar.ships)
			if (item != null && (s.laser == item || s.armor == item || s.weapons.Contains(item) || s.droids.Contains(item)))
				return s.localizedName;
		return null;
	}

	Item.AvalibleState StateOf(Item item)
	{
		// The order of checks sets priority: an equipped item reads Equiped even when its purchase
		// trigger is on, and an owned item is never Locked.
		if (item is Mission) return item.State;
		if (item is Achive) return triggers.IsActive(item.unlockTrigger) ? Item.AvalibleState.Purchased : Item.AvalibleState.Locked;
		if (item is EquipmentItem && ShipEqupedItem((EquipmentItem)item) != null) return Item.AvalibleState.Equiped;
		// Ownership sticks, so an item that was Purchased or Equiped stays Purchased after it
		// leaves a ship.
		if (triggers.IsActive(item.purchaseTrigger) || item.State == Item.AvalibleState.Purchased || item.State == Item.AvalibleState.Equiped)
			return Item.AvalibleState.Purchased;
		// An item with no unlock trigger is never Locked here.
		if (!string.IsNullOrEmpty(item.unlockTrigger) && !triggers.IsActive(item.unlockTrigger)) return Item.AvalibleState.Locked;
		return Item.AvalibleState.OnSale;
	}

	/// <summary>
	/// Locked while the unlock trigger is off; Purchased once owned or its purchase trigger is on;
	/// Equiped while on a ship. An achievement leaving Locked is published as CompliteAchive.
	/// </summary>
	public Item.AvalibleState ChecState(Item item)
	{
		Item.AvalibleState s = StateOf(item);
		// Only the step out of Locked is published, and the new state is stored first so a later
		// check finds it unlocked and stays quiet.
		if (item is Achive && item.State == Item.AvalibleState.Locked && s != Item.AvalibleState.Locked)
		{
			item.State = s;
			triggerHandlerPublesher.CompliteAchive((Achive)item);
		}
		return s;
	}

	public void Sync()
	{
		// Sets every derived state; State's setter restyles only the slots whose state really
		// changed.
		foreach (Item i in Synced()) i.State = ChecState(i);
	}
	#endregion

	#region Purchases
	/// <summary>
	/// A money price goes to the billing plug-in; otherwise the points are taken if there are
	/// enough. Saved after the callback, so what it fits (a laser upgrade) is kept too.
	/// </summary>
	public void BuyItem(Item item, BuyRequst callback)
	{
		if (item == null) return;
		// A positive money price goes to billing and ignores points. When Purchase returns true,
		// the item is granted here at once.
		if (item.costIAP > 0)
		{
			if (!InAppBilling.Purchase(item.gPlayItemId))
			{
				if (callback != null) callback(BuyRequestState.Error);
				return;
			}
		}
		else if (item.costPoints < 0 || pt < item.costPoints)
		{
			// Reached for a negative price or too few points: 50 points against a cost of 80
			// declines and takes nothing.
			if (callback != null) callback(BuyRequestState.Declined);
			return;
		}
		else pt -= item.costPoints;
		// The purchase trigger is switched on so StateOf keeps reporting Purchased after a reload.
		triggers.SetActivate(item.purchaseTrigger, true);
		item.State = Item.AvalibleState.Purchased;
		syncPublesher.Synced();
		// The finally block saves even if the callback throws.
		try
		{
			if (callback != null) callback(BuyRequestState.Approved);
		}
		finally { SaveOnDisk(); }
	}

	/// <summary>Takes the points only; the caller adds the rounds and saves.</summary>
	public void BuyAmmo(EquipmentWeapon weapon, int count, BuyAmmoRequst callback)
	{
		// Ten rounds at a costAmmo of 5 cost 50; with 40 points ok is false and nothing is taken,
		// but the callback still runs.
		int cost = count * weapon.costAmmo;
		bool ok = pt >= cost;
		if (ok) pt -= cost;
		callback(ok, count);
	}
	#endregion

	#region Saving
	[Serializable]
	class Saves
	{
		public int pt;
		public List<GameTriggers.TriggerSingle> triggers;
		/// <summary>
		/// Keyed by handler type name, which matches the one handler per type that Handler keeps.
		/// </summary>
		public Dictionary<string, ParammSaver> handlers = new Dictionary<string, ParammSaver>();
		/// <summary>
		/// Keyed by item name; an item missing from the save keeps its built state on load.
		/// </summary>
		public Dictionary<string, Item.AvalibleState> states = new Dictionary<string, Item.AvalibleState>();
		public Dictionary<string, int> ammo = new Dictionary<string, int>();
		public Dictionary<string, int> reputation = new Dictionary<string, int>();
		// Per ship: laser, armor, weapons, droids, by name (null = empty slot).
		public Dictionary<string, List<string>> equipment = new Dictionary<string, List<string>>();
		public List<string> watched = new List<string>();
	}

	static string SavePath { get { return Path.Combine(Application.persistentDataPath, "player.sav"); } }

	static DataContractSerializer Serializer()
	{
		// Every ParammSaver subtype in the assembly is passed as a known type, so handlers can
		// save their own progress classes.
		Type[] savers = typeof(Player).Assembly.GetTypes().Where(t => typeof(ParammSaver).IsAssignableFrom(t)).ToArray();
		return new DataContractSerializer(typeof(Saves), savers);
	}

	static string NameOf(Item i) { return i != null ? i.name : null; }

	IEnumerable<Item> Stated() { return Equipment().Cast<Item>().Concat(angar.ships).Concat(missions); }

	public void SaveOnDisk()
	{
		if (dontSave) return;
		// triggers is the live single-trigger list, written with the states it has at this moment.
		Saves s = new Saves { pt = pt, triggers = triggers.singleTriggers };
		foreach (TriggerHandler h in handlers) s.handlers[h.GetType().Name] = h.GetSaves();
		foreach (Item i in Stated()) s.states[i.name] = i.State;
		foreach (EquipmentWeapon w in angar.inventory.weapons) s.ammo[w.name] = w.curAmmo;
		foreach (Vendor v in vendors) s.reputation[v.name] = v.reputation;
		foreach (Ship sh in angar.ships)
			s.equipment[sh.name] = new[] { NameOf(sh.laser), NameOf(sh.armor) }.Concat(sh.weapons.Select(NameOf)).Concat(sh.droids.Select(NameOf)).ToList();
		s.watched = achives.Where(a => a.Watch).Select(a => a.name).ToList();
		// File.Create overwrites any earlier save with the full state each time.
		using (FileStream f = File.Create(SavePath)) Serializer().WriteObject(f, s);
	}

	void Load()
	{
		// With no save file, the values built from the catalogue stand as a fresh start.
		if (!File.Exists(SavePath)) return;
		Saves s;
		using (FileStream f = File.OpenRead(SavePath)) s = (Saves)Serializer().ReadObject(f);
		// Values found in the save overwrite the built ones; handlers, items, weapons and vendors
		// absent from it keep their built values.
		pt = s.pt;
		// Trigger states are applied by name through SetActivate, and the built list with its
		// handler links is kept.
		foreach (GameTriggers.TriggerSingle t in s.triggers) triggers.SetActivate(t.name, t.state);
		ParammSaver p;
		foreach (TriggerHandler h in handlers)
			if (s.handlers.TryGetValue(h.GetType().Name, out p) && p != null) h.SetSaves(p);
		Item.AvalibleState st;
		foreach (Item i in Stated())
			if (s.states.TryGetValue(i.name, out st)) i.State = st;
		int n;
		foreach (EquipmentWeapon w in angar.inventory.weapons)
			if (s.ammo.TryGetValue(w.name, out n)) w.curAmmo = n;
		foreach (Vendor v in vendors)
			if (s.reputation.TryGetValue(v.name, out n)) v.reputation = n;
		// Watch is reset on every pack, so a pack absent from the list ends up unwatched.
		foreach (AchivePack a in achives) a.Watch = s.watched.Contains(a.name);
		List<string> e;
		foreach (Ship sh in angar.ships)
		{
			// A saved fitting is skipped unless its length matches the ship's current slots: a
			// ship with 2 weapon slots and 1 droid slot needs exactly 5 names.
			if (!s.equipment.TryGetValue(sh.name, out e) || e.Count != 2 + sh.weapons.Count + sh.droids.Count) continue;
			sh.laser = FindItem(e[0]) as EqupmentLaser;
			sh.armor = FindItem(e[1]) as EqupmentArmor;
			for (int i = 0; i < sh.weapons.Count; i++) sh.weapons[i] = FindItem(e[2 + i]) as EquipmentWeapon;
			for (int i = 0; i < sh.droids.Count; i++) sh.droids[i] = FindItem(e[2 + sh.weapons.Count + i]) as EqupmentDroid;
		}
	}
	#endregion
}
