/*
 * Turns a weapon icon into a fire button. The assigned equipment item sets the icon sprite and the
 * cooldown, and decides which of the nine Mapper barrels get a Shuter; a press fires one missile
 * per barrel. Setting Item calls RebuildProps, which rebuilds the shuters list, so shooting relies
 * on an item having been assigned. Each missile aims at TargetCursor or the Mapper cursor, and
 * weapons and lasers get damage scaled by active droids and split across barrels. Update drives
 * the countdown display and writes the timer back to the item, and a GameEnd event stops further
 * shots.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public class ShotInput : IconInput
{
	public Color colorIdle;
	public Color colorPres;
	
	public CountDownAnimator countDownAnimator;
	

	public exSprite icon;
	
	
	/// <summary>
	/// Pairs a spawn transform with the missile prefab it emits; RebuildProps gives every barrel
	/// the item's single prefab.
	/// </summary>
	[System.Serializable] public class Shuter
	{
		public Transform weaponIniter;
		public GameObject misslePrefab;
		
		public Shuter(Transform initer, GameObject pref)
		{
			weaponIniter = initer;
			misslePrefab = pref;
		}
	}
	
	
	public List<Shuter> shuters = new List<Shuter>();
	
	[SerializeField]
	protected Player.EqupmentActiatedItem item;
	/// <summary>
	/// Counts the missiles initialized during the latest Shot call; it is reset at the start of
	/// Shot and incremented in IniMissle.
	/// </summary>
	protected int spentAmmo;
	/// <summary>
	/// Cleared once a GameEnd trigger arrives, and nothing here sets it back to true.
	/// </summary>
	private bool canShoot = true;
	public Player CurPlayer
	{
	    get { return Mapper.mapper.player; }
	}
	
	#region AtiveItem
	
	public virtual Player.EqupmentActiatedItem Item
	{
		get { return item; }
		set { 
				item = value;
				RebuildProps();
		}
	}
    #endregion
    public override void Start()
    {
        base.Start ();  
        Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent += OnPlayerEvent;      
    }
    private void OnPlayerEvent(object sender, Player.TriggerHandlerEventArgument arg)
    {
        if (arg.type == Player.TriggerHandlerEventArgument.EventType.GameEnd)
        {
            canShoot = false;
        }
    }

    /// <summary>
    /// Unsubscribes so the publisher stops calling this input after it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (Player.triggerHandlerPublesher != null)
        {
            Player.triggerHandlerPublesher.RaiseTriggerHandlerEvent -= OnPlayerEvent;
        }
    }
    public virtual bool CanShot
    {
        get { return canShoot; }
    }
    #region RebuildHendlers
    public virtual void RebuildProps()
	{
        // With no item, the previous shuters, cooldown and timer stay as they were.
        if (item == null) { return; } 

		if(gameObject!=null && gameObject.active)
		if(icon!=null)
		{
			icon.SetSprite(item.atlas, item.atlas.GetIndexByName(item.textureName),false);
			icon.ForceUpdateMesh(icon.meshFilter.mesh);
		}
		// Copies the item's cooldown and last fire time into the inherited fields that Update
		// reads.
		coldown = item.countdown;
		timer = item.timer;

		// The list is replaced rather than cleared, so barrels the item no longer enables drop
		// out. Barrel order sets the firing order, and the barrel count is the divisor in the
		// damage split.
		shuters = new List<Shuter>();
		if(item.barrel1)
			shuters.Add(new Shuter(Mapper.mapper.barrel1, item.misslePrefab));
		if(item.barrel2)
			shuters.Add(new Shuter(Mapper.mapper.barrel2, item.misslePrefab));
		if(item.barrel3)
			shuters.Add(new Shuter(Mapper.mapper.barrel3, item.misslePrefab));
		if(item.barrel4)
			shuters.Add(new Shuter(Mapper.mapper.barrel4, item.misslePrefab));
		if(item.barrel5)
			shuters.Add(new Shuter(Mapper.mapper.barrel5, item.misslePrefab));
		if(item.barrel6)
			shuters.Add(new Shuter(Mapper.mapper.barrel6, item.misslePrefab));
		if(item.barrel7)
			shuters.Add(new Shuter(Mapper.mapper.barrel7, item.misslePrefab));
		if(item.barrel8)
			shuters.Add(new Shuter(Mapper.mapper.barrel8, item.misslePrefab));
		if(item.barrel9)
			shuters.Add(new Shuter(Mapper.mapper.barrel9, item.misslePrefab));
	}
	#endregion
	
	#region DefaultHandlers
	protected override void DoIt()
	{
		

		iTween.ValueTo(gameObject, 
		iTween.Hash(
				"from",0f,
				"to",1f,
				"time",0.5f,
				"onupdate","ChengeSpriteColor",
				"looptype",iTween.LoopType.none
			));	
		// The press animation plays even after the game ends; only the shot is suppressed.
		if (CanShot)
    		Shot();
		
	}
	protected override void StopIt()
	{		
		iTween.ValueTo(gameObject, 
		iTween.Hash(
				"from",1f,
				"to",0f,
				"time",0.5f,
				"onupdate","ChengeSpriteColor",
				"looptype",iTween.LoopType.none
			));		
	}
	
	void ChengeSpriteColor(float f)
	{
		sprite.color = Color.Lerp(colorIdle, colorPres, f);
	}
	#endregion
	
	public override void Update()
	{
		base.Update();

		if(countDownAnimator == null)return;
		
		// Inside the cooldown window the animator gets the elapsed fraction: timer 10, coldown 4
		// and GameTime 12 give 0.5. After the window it is set to 1 once.
		if(GameGlodal.GameTime <= timer + coldown)
		{
			float dt = GameGlodal.GameTime - timer;
			countDownAnimator.CountDown = dt / coldown;
		}else if(countDownAnimator.CountDown != 1){
			countDownAnimator.CountDown = 1f;
		}
		Item.timer = timer;
		
	}
	public virtual void Shot()
	{
		// 999999 serves as no limit on the number of barrels.
		Shot(999999);
	}
	public virtual void Shot(int max)
    {
		spentAmmo = 0;
		Player.triggerHandlerPublesher.UseItem(Item);
		// Stops after max barrels, which lets the rocket subclass cap barrels by remaining ammo. A
		// barrel with no prefab or no spawn point triggers one rebuild from the item and is
		// skipped if it is still unset.
		for(int i=0; i<shuters.Count; i++)
		{
			if(i>=max)return;
			Shuter shuter = shuters[i];
			if(shuter.misslePrefab==null)
			{
				RebuildProps();
				shuter = shuters[i];
				if(shuter.misslePrefab==null)
					continue;
			}
			if(shuter.weaponIniter==null)
			{	
				RebuildProps();
				shuter = shuters[i];
				if(shuter.weaponIniter==null)
					continue;
			}
			IniMissle(shuter);
		}
	}
	public virtual void IniMissle(Shuter shuter)
	{
		GameObject missile = Instantiate(shuter.misslePrefab, shuter.weaponIniter.position, Quaternion.identity) as GameObject;
		if(missile==null) return;
        if (Item != null)
            missile.name = Item.name;
		GDAMissle script = missile.GetComponent<GDAMissle>();
		if(script!=null)
		{
			// Aims at the cursor's enemy while it is active, otherwise at the Mapper target
			// cursor.
			if(TargetCursor.Enemy != null)
			script.targetTransform = TargetCursor.Enemy.IsActive ? TargetCursor.Enemy.gObject.transform : Mapper.mapper.targetCursor;
			else
				script.targetTransform = Mapper.mapper.targetCursor;
			script.emiter = shuter.weaponIniter;
            script.WeaponItem = item as Player.EquipmentWeapon;
            
			// Only the exact EquipmentWeapon or EqupmentLaser types get damage values; other item
			// types keep the prefab's values.
			if(item.GetType()==typeof(Player.EquipmentWeapon) || item.GetType()==typeof(Player.EqupmentLaser))
			{
				Player.EquipmentDamager damager = item as Player.EquipmentDamager;
				float modifier = 1f;
                //modifier droid
			    Player player = Mapper.mapper.player;
				// Attack modifiers of active droids, from both the loot system and the inventory,
				// are added to a base of 1.
				foreach(Player.EqupmentDroid dr in Mapper.mapper.lootSystem.droids.Concat(player.angar.inventory.droids))
				{
					if(dr!=null && dr.gameActive && dr.attackModifier>0f)
					    modifier += dr.attackModifier;
					
				}

                //modifer droid
				if(damager!=null)
				{
					// Total damage is split over the barrels: damag 30 with two droids at 0.25
					// each (modifier 1.5) and three barrels gives 15 per missile.
					script.colisionDamag = damager.damag * modifier / shuters.Count;
					script.speedMove = damager.speed;
					script.countDown = damager.countdown;
				}
			}
			script.Ini();
			spentAmmo ++;
			
		}
		else
		{
			// A prefab without a GDAMissle component is destroyed and not counted in spentAmmo.
			Destroy(missile);
		}
	}
}
