/*
 * A toggle icon that opens and closes an inventory panel of equipment slots for the ship chosen in
 * the "SelectShip" preference. A press flips iconState through SwitchState and tints the icon with
 * a half-second "Presser" tween. Opening fills the slots from the player's hangar with
 * ActivateSlots and springs each slot in. Closing slides the panel out and also closes the store
 * if its icon is Vis. During a drag, the slots call HighlightSlots, then Equip, which finds the
 * slot under the drop point with a raycast, then UnHighlightSlots. The removed flag and iconState
 * together let ShowInventory and HideInventory skip calls that would repeat the current state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryInput : IconInput
{
    /// <summary>
    /// Vis means the inventory panel is open and Invis that it is put away; SwitchState(bool) sets
    /// it after showing or hiding.
    /// </summary>
    public enum State
    {
        Invis,
        Vis
    }

    public Color colorIdle;
    public Color colorPres;
    public Color colorPresActive;
    public Color colorActive;
    public State iconState;
    public exViewportPosition positioner;
    public List<InventorySlot> slots;
    public StoreInput store;
    public bool byShop;

    /// <summary>
    /// True while the panel is hidden. It starts true so the first show goes through, and
    /// ShowInventory and HideInventory check it with iconState to skip repeated calls.
    /// </summary>
    private bool removed = true;

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Tween callback for the press tint: f runs from 0 to 1 over half a second, and Color.Lerp
    /// gives the first colour at 0 and the second at 1. It runs after SwitchState, so iconState
    /// already holds the new state.
    /// </summary>
    void Tap(float f)
    {
        switch (iconState)
        {
            case State.Vis:
                sprite.color = Color.Lerp(colorIdle, colorPres, f);
                break;
            case State.Invis:
                sprite.color = Color.Lerp(colorActive, colorPresActive, f);
                break;
        }
    }

    /// <summary>
    /// Release tint. It is driven from 1 back to 0, so it ends on the first colour of the pair
    /// chosen for the current state.
    /// </summary>
    void StopTap(float f)
    {
        switch (iconState)
        {
            case State.Invis:
                sprite.color = Color.Lerp(colorIdle, colorPresActive, f);
                break;
            case State.Vis:
                sprite.color = Color.Lerp(colorActive, colorPres, f);
                break;
        }
    }

    /// <summary>
    /// Tint used when the state is flipped through SwitchStateRemout; it ends on colorIdle whatever
    /// the state.
    /// </summary>
    void RemoteTap(float f)
    {
        sprite.color = Color.Lerp(colorActive, colorIdle, f);
    }

    /// <summary>
    /// Any running "Presser" tween is stopped first so that two tints do not drive the colour at
    /// once; then byShop is cleared, the panel flipped and the tint started.
    /// </summary>
    protected override void DoIt()
    {
        iTween.StopByName(gameObject, "Presser");
        byShop = false;
        SwitchState();
        iTween.ValueTo(gameObject,
            iTween.Hash("name", "Presser", "from", 0f, "to", 1f, "time", .5f, "onupdate", "Tap", "looptype", iTween.LoopType.none));
    }

    protected override void StopIt()
    {
        base.StopIt();
        iTween.StopByName(gameObject, "Presser");
        iTween.ValueTo(gameObject,
            iTween.Hash("name", "Presser", "from", 1f, "to", 0f, "time", .5f, "onupdate", "StopTap", "looptype", iTween.LoopType.none));
    }

    /// <summary>
    /// Flips the panel like DoIt but leaves byShop unchanged and tints with RemoteTap.
    /// </summary>
    public void SwitchStateRemout()
    {
        iTween.StopByName(gameObject, "Presser");
        SwitchState();
        iTween.ValueTo(gameObject,
            iTween.Hash("name", "Presser", "from", 0f, "to", 1f, "time", .5f, "onupdate", "RemoteTap", "looptype", iTween.LoopType.none));
    }

    /// <summary>
    /// Toggles the panel: Invis opens it and Vis closes it.
    /// </summary>
    private void SwitchState()
    {
        switch (iconState)
        {
            case State.Invis:
                SwitchState(true);
                break;
            case State.Vis:
                SwitchState(false);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the panel and only then records the new state. Hiding also calls
    /// SwitchStateRemout on a store whose icon is Vis, so closing the inventory closes an open
    /// store too.
    /// </summary>
    public void SwitchState(bool b)
    {
        if (b)
        {
            ShowInventory();
            iconState = State.Vis;
        }
        else
        {
            HideInventory();
            iconState = State.Invis;
            if (store != null && store.iconState == StoreInput.State.Vis)
            {
                store.SwitchStateRemout();
            }
        }
    }

    public void ShowInventory()
    {
       ShowInventory(0f);
    }

	/// <summary>
	/// The sound and the stop of any running slide-out happen before the guard, so both occur even
	/// when the call is skipped. The panel snaps to x = 0 at once, and each slot springs in after
	/// delay t.
	/// </summary>
	public void ShowInventory(float t)
	{
		SoundKeeper.soundKeeper.PlaySound("Hangar_FieldAppears", transform, 1f);
		iTween.StopByName(gameObject, "ShowInv");
		if (iconState==State.Invis && !removed)
		{
			return;
		}
		removed = false;
		ActivateSlots(PlayerPrefs.GetInt("SelectShip", 0));
		InventoryMove(0);
		foreach (var inventorySlot in slots)
		{
			inventorySlot.Show(t);
		}
	}
        


	public void HideInventory()
    {
        SoundKeeper.soundKeeper.PlaySound("Hangar_FieldGoesBack", transform, 1f);
        iTween.StopByName(gameObject, "ShowInv");
        
		// This runs before iconState becomes Invis. So a Vis state with removed already true means
		// the panel is already away, and nothing more is done.
		if (iconState==State.Vis && removed)
		{
			return;
		}
		removed = true;
		// Slides positioner.x from 0 to -0.5 in 0.3 s through InventoryMove. ShowInventory cancels
		// this tween by its name "ShowInv".
		iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "name", "ShowInv", "from", 0f, "to", -.5f, "time", 0.3f, "onupdate", "InventoryMove", "looptype", iTween.LoopType.none,
                "easetype", iTween.EaseType.linear
                ));

        foreach (var inventorySlot in slots)
        {
            inventorySlot.Hide();
        }
    }

    private void Removing(bool b)
    {
        removed = b;
    }

    /// <summary>
    /// Tween callback and direct setter for the panel's horizontal viewport offset; it does nothing
    /// when no positioner is set.
    /// </summary>
    private void InventoryMove(float f)
    {
        if (positioner != null)
            positioner.x = f;
    }

    /// <summary>
    /// Laser and armor slots are always refilled, and a null part leaves them empty. Weapon and
    /// droid slots are refilled only when the ship's list has an entry at slot.number; otherwise
    /// they keep what they held. The fixed indices below need at least ten slots for ships 0 to 3,
    /// and any other ship index changes no availability.
    /// </summary>
    public void ActivateSlots(int ship)
    {
        if (store.controler.player.angar.ships.Count > ship)
        {
            foreach (var slot in slots)
            {
                switch (slot.slotType)
                {
                    case Player.EquipmentItem.EquipmentType.Laser:
                        slot.Equip(store.controler.player.angar.ships[ship].laser);
                        break;
                    case Player.EquipmentItem.EquipmentType.Weapon:
                        if (store.controler.player.angar.ships[ship].weapons.Count > slot.number)
                        {
                            slot.Equip(store.controler.player.angar.ships[ship].weapons[slot.number]);
                        }
                        break;
                    case Player.EquipmentItem.EquipmentType.Armor:
                        slot.Equip(store.controler.player.angar.ships[ship].armor);
                        break;
                    case Player.EquipmentItem.EquipmentType.Droid:
                        if (store.controler.player.angar.ships[ship].droids.Count > slot.number)
                        {
                            slot.Equip(store.controler.player.angar.ships[ship].droids[slot.number]);
                        }
                        break;
                }
            }
        }

        // Ship 0 enables slots 0, 1, 4 and 5. Ship 1 enables 0, 1, 2 and 4 to 7. Ships 2 and 3
        // enable all ten and place the panel at y = 1.
        switch (ship)
        {
            case 0:
                if (positioner != null)
                    positioner.y = 0.84f;
                slots[0].available = true;
                slots[1].available = true;
                slots[2].available = false;
                slots[3].available = false;
                slots[4].available = true;
                slots[5].available = true;
                slots[6].available = false;
                slots[7].available = false;
                slots[8].available = false;
                slots[9].available = false;
                break;
            case 1:
                if (positioner != null)
                    positioner.y = 0.92f;
                slots[0].available = true;
                slots[1].available = true;
                slots[2].available = true;
                slots[3].available = false;
                slots[4].available = true;
                slots[5].available = true;
                slots[6].available = true;
                slots[7].available = true;
                slots[8].available = false;
                slots[9].available = false;
                break;
            case 2:
                if (positioner != null)
                    positioner.y = 1f;
                slots[0].available = true;
                slots[1].available = true;
                slots[2].available = true;
                slots[3].available = true;
                slots[4].available = true;
                slots[5].available = true;
                slots[6].available = true;
                slots[7].available = true;
                slots[8].available = true;
                slots[9].available = true;
                break;
            case 3:
                if (positioner != null)
                    positioner.y = 1f;
                slots[0].available = true;
                slots[1].available = true;
                slots[2].available = true;
                slots[3].available = true;
                slots[4].available = true;
                slots[5].available = true;
                slots[6].available = true;
                slots[7].available = true;
                slots[8].available = true;
                slots[9].available = true;
                break;
        }
    }

    /// <summary>
    /// Dims every slot whose type differs from type to dark grey at half alpha and leaves matching
    /// slots as they are; UnHighlightSlots sets them all back to white.
    /// </summary>
    public void HighlightSlots(Player.EquipmentItem.EquipmentType type)
    {
        foreach (InventorySlot slot in slots)
        {
            if (slot.slotType == type)
            {
                continue;
            }

            if (slot.sprite != null)
            {
                slot.sprite.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
            }

            if (slot.iconSprite != null)
            {
                slot.iconSprite.color = new Color(0.2f, 0.2f, .2f, 0.5f);
            }
        }
    }

    public void UnHighlightSlots()
    {
        foreach (InventorySlot slot in slots)
        {
            if (slot.sprite != null)
            {
                slot.sprite.color = Color.white;
            }

            if (slot.iconSprite != null)
            {
                slot.iconSprite.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Drop target for a dragged item. The item goes into the first slot in list order that matches
    /// its type, is available, has a collider and lies under screen point inp. The player is saved
    /// whether or not a slot was hit, but a null item returns false without saving.
    /// </summary>
    public bool Equip(Vector2 inp, Player.EquipmentItem item)
    {
		if (item == null)
		{
			return false;
		}
        foreach (InventorySlot slot in slots)
        {
            if (slot.slotType != item.type)
            {
                continue;
            }

            if (!slot.available)
            {
                continue;
            }

            if (slot.SpriteCollider == null)
            {
                continue;
            }

            if (!IsSlotColided(inp, slot.SpriteCollider))
            {
                continue;
            }
            bool equipped = slot.Equip(item);
            if (store != null && store.controler != null && store.controler.player != null)
            {
                store.controler.player.SaveOnDisk();
            }
            return equipped;
        }
        if (store != null && store.controler != null && store.controler.player != null)
        {
            store.controler.player.SaveOnDisk();
        }
        return false;
    }

    /// <summary>
    /// Casts a ray from the camera through the screen point and tests only this collider, up to 300
    /// units away.
    /// </summary>
    private bool IsSlotColided(Vector2 pos, Collider coll)
    {
        if (coll == null)
        {
            return false;
        }
        Ray ray = cam.ScreenPointToRay(pos);
        RaycastHit hit;
        if (coll.Raycast(ray, out hit, 300))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refreshes the ammo text on weapon slots only; other slots keep their labels.
    /// </summary>
    public void RebuildAmmoCount()
    {
        var weaponSlots = slots.Where(slot => slot.slotType == Player.EquipmentItem.EquipmentType.Weapon);
        foreach (InventorySlot slot in weaponSlots)
        {
            slot.RebuildAmmoCaunt();
        }
    }
}
