/*
 * Runs a rocket button that cycles through the chosen ship's weapons that still have ammo. Change
 * rebuilds that list, wraps the selection, and shows or hides the next and previous controls; it
 * hides the whole button once no weapon has ammo. RebuildProps then fills in the ammo counters and
 * the neighbor icons. Each shot fires no more barrels than the weapon has rounds, subtracts the
 * missiles spent, and switches to another weapon when the current one runs dry.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShotInputRocket : ShotInput
{
	Player.Ship ship;
	


	private int curSelected;
	private int indexNext;
	private int indexPrev;
	
	public List<exSpriteFont> ammoCounters;
	public exSprite iconNext;
	public exSprite iconPrev;
	public GameObject buttonNext;
	public GameObject buttonPrev;
	
	public GameObject leftCounter;
	public GameObject rightCounter;

    private List<Player.EquipmentWeapon> availableWeapons = new List<Player.EquipmentWeapon>();
    
    /// <summary>
    /// Shows the right-side counter when ControlState is 1, which is the default, and the left one
    /// otherwise.
    /// </summary>
    public void UpdateCounter()
    {
    	bool rightHand = PlayerPrefs.GetInt("ControlState",1)==1;
    	if(leftCounter!=null)
    		leftCounter.SetActiveRecursively( ! rightHand);
    	if(rightCounter!=null)
    		rightCounter.SetActiveRecursively(rightHand);
    }
    
    private void OnEnable()
 	{
 		UpdateCounter();
 	}
    
	public override void Start()
	{
		base.Start();
        if (CurPlayer == null) return;
        UpdateCounter();
        int shipIndex = PlayerPrefs.GetInt("SelectShip", 0);
        if (CurPlayer.angar.ships.Count <= shipIndex)
        {
            return;
        }
        ship = CurPlayer.angar.ships[shipIndex];
        // Subscribes only after a valid ship is found, because CheckAvailableWeapons reads ship.
        Player.syncPublesher.RaiseSyncEvent += OnSynced;
        CheckAvailableWeapons();
        foreach (var availableWeapon in availableWeapons)
        {
            // Backdating each timer by its countdown makes every weapon ready at the start.
            availableWeapon.timer = GameGlodal.GameTime - availableWeapon.countdown;
        }
        Change (0);
		
	}
	public override void PlaySound()
	{
		
	}

    private void OnSynced(object sender, Player.SyncArgument e)
    {
        CheckAvailableWeapons();
        RebuildProps();
        // Shifting by the difference moves curSelected to the current item's position in the
        // rebuilt list.
        int itemIndex = availableWeapons.IndexOf(Item as Player.EquipmentWeapon);
        Change(itemIndex - curSelected);
    }
    void CheckAvailableWeapons()
    {
        availableWeapons = new List<Player.EquipmentWeapon>();
        // Null weapons and weapons with no ammo are left out, so the list shrinks as ammo runs
        // out.
        foreach (var weapon in ship.weapons.Where(weapon => weapon != null).Where(weapon => weapon.curAmmo > 0))
        {
            availableWeapons.Add(weapon);
        }
    }
    public void SelectWeapon(int i)
	{
        Item = availableWeapons[i];
	}
	
	public void Change(int i)
	{
        CheckAvailableWeapons();
        int n = availableWeapons.Count;
		//make our stuff active, of cause
	    if(gameObject!=null && gameObject.active==false)
	    {
	      	gameObject.SetActiveRecursively(true);            
	    }
		if(n >= 1)
		{
			if(n == 1)
			{
                    curSelected = 0;
                    SelectWeapon(curSelected);
					// lock switch
					buttonNext.active = false;
					buttonPrev.active = false;
					if(iconNext != null && iconNext.gameObject != null) {
                    	iconNext.gameObject.active = false;
					}
					if(iconPrev != null && iconPrev.gameObject != null) {
						iconPrev.gameObject.active = false;
					}
			}else if(availableWeapons.Count >1)
			{
				//unlock switch
				if(buttonNext.active == false) {
					buttonNext.active = true;
				}
				if(buttonPrev.active == false) {
					buttonPrev.active = true;
				}
				if(iconNext!= null && iconNext.gameObject != null && iconNext.gameObject.active==false) {
					iconNext.gameObject.active = true;
				}
				if(iconPrev != null && iconPrev.gameObject != null && iconPrev.gameObject.active==false) {
					iconPrev.gameObject.active = true;
				}
				//unlock switch
				
				curSelected = (curSelected + i) % availableWeapons.Count;
				if(curSelected<0)curSelected+= availableWeapons.Count;
                SelectWeapon(curSelected);
			}
			
		}else
			if(gameObject!=null)
			gameObject.SetActiveRecursively(false);
	}
	
	public override void RebuildProps()
	{
		// While the object is inactive nothing is rebuilt; counters and icons refresh on the next
		// call after it is activated again.
		if(gameObject!=null && gameObject.active==false)return;
		base.RebuildProps();
		
		foreach(exSpriteFont ammoCounter in ammoCounters)
		{
			if(ammoCounter != null){
                ammoCounter.text = ((Player.EquipmentWeapon) Item).curAmmo.ToString("0");
			}
		}
		
		
		if(availableWeapons.Count>1)
		{
			indexNext = (curSelected + 1) % availableWeapons.Count;
			indexPrev = (curSelected - 1) % availableWeapons.Count;
			if(indexPrev<0)indexPrev += availableWeapons.Count;
			if(iconNext != null) {
				Player.EquipmentItem wpn = availableWeapons[indexNext];
			    if (wpn != null)
			    {
			        iconNext.SetSprite(wpn.atlas, wpn.atlas.GetIndexByName(wpn.textureName), false);
			        iconNext.ForceUpdateMesh(iconNext.meshFilter.mesh);
			    }
			}
			if (iconPrev != null)
			{
                Player.EquipmentItem wpn = availableWeapons[indexPrev];
				if (wpn != null)
				{
					iconPrev.SetSprite(wpn.atlas, wpn.atlas.GetIndexByName(wpn.textureName), false);
					iconPrev.ForceUpdateMesh(iconPrev.meshFilter.mesh);
				}
			}
			
		}
	}
	public override void Shot (int max)
	{
        // Passing curAmmo as max caps barrels by rounds: with 2 rounds and three barrels, two
        // missiles fire, spentAmmo becomes 2 and curAmmo 0, so the Change(-1) below picks another
        // weapon or hides the button.
        if (((Player.EquipmentWeapon) Item).curAmmo > 0)
            base.Shot(((Player.EquipmentWeapon)Item).curAmmo);
        else
            Change(-1);
        ((Player.EquipmentWeapon)Item).curAmmo -= spentAmmo;
		foreach(exSpriteFont ammoCounter in ammoCounters)
		{
			if(ammoCounter != null)
			{
                ammoCounter.text = ((Player.EquipmentWeapon)Item).curAmmo.ToString("0");
			}
		}
        if (((Player.EquipmentWeapon)Item).curAmmo <= 0)
        {
			Change(-1);
		}
	}

    /// <summary>
    /// Removes the sync handler that Start added.
    /// </summary>
    private void OnDestroy()
    {
        Player.syncPublesher.RaiseSyncEvent -= OnSynced;
    }
}
