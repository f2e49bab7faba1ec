/*
 * One equipment slot, tied to the ship chosen in the "SelectShip" preference and, for weapons and
 * droids, to index number in that ship's list. Equip puts an item into the slot and onto the ship
 * and marks it Equiped. UnEquip resets the item's state from player.ChecState and clears the
 * ship's entry. Dragging out of a filled slot unequips it and carries the item through
 * controler.holded while non-matching slots are dimmed. On release, the item goes to
 * InventoryInput.Equip at the last input position, and a release without a drag opens the item
 * popup instead. Show and Hide animate the slot's scale with a "Scaler" tween.
 */
using UnityEngine;

public class InventorySlot : IconInput
{
    /// <summary>
    /// Index into the selected ship's weapons or droids list; the laser and armor branches do not
    /// read it.
    /// </summary>
    public int number;
    public Player.EquipmentItem.EquipmentType slotType;
    public exSprite iconSprite;
    public exSpriteFont ammoCount;
    public GameObject ammoSlot;
    public StoreControler controler;
    /// <summary>
    /// Non until HoldIt starts a drag and Equip while an item is being carried; StopIt sets it back
    /// to Non.
    /// </summary>
    public StoreSlot.MovementType movement;

    /// <summary>
    /// After UnEquip this still refers to the item just taken off the ship, and the drag code
    /// relies on that.
    /// </summary>
    public Player.EquipmentItem item;

    public bool available=true;

    /// <summary>
    /// Looked up on every access; InventoryInput.Equip skips slots where this is null.
    /// </summary>
    public Collider SpriteCollider
    {
        get { return transform.GetComponent<Collider>(); }
    }

    /// <summary>
    /// A drag starts only when none is running, the input has moved more than 5 units, and the slot
    /// holds an Equiped item that is not an Arbalet. The item is shown and the slots dimmed before
    /// UnEquip, which moves the item's state to Purchased and frees the ship entry.
    /// </summary>
    protected override void HoldIt()
    {
        if (movement != StoreSlot.MovementType.Non)
        {
            return;
        }

        if (Mathf.Abs(input.DeltPosition.magnitude) <= 5)
        {
            return;
        }


        if (item == null)
        {

            return;
        }

        if (item.State != Player.Item.AvalibleState.Equiped)
        {
            return;
        }

        if (slotType == Player.EquipmentItem.EquipmentType.Arbalet)
        {
            return;
        }

        controler.holded.Show(item, input);
        
        controler.inventory.HighlightSlots(item.type);
        UnEquip();
        movement = StoreSlot.MovementType.Equip;
    }

    /// <summary>
    /// A release without a drag opens the item popup; a release after a drag tries to drop the
    /// carried item at lastInputPosition.
    /// </summary>
    protected override void StopIt()
    {
        switch (movement)
        {
            case StoreSlot.MovementType.Non:
                if (item != null)
                {
                    controler.ShowPopup(item);
                }
                break;
            case StoreSlot.MovementType.Equip:
                if (item != null)
                {
                    if (slotType != Player.EquipmentItem.EquipmentType.Arbalet)
                    {
                        // UnEquip must have set the item back to Purchased; any other state ends
                        // the drop.
                        if (item.State != Player.Item.AvalibleState.Purchased)
                        {
                            controler.holded.Hide();
                            controler.inventory.UnHighlightSlots();
                            break;
                        }
                        // The field is cleared before the drop so that, if no slot is hit, this
                        // slot no longer points at the removed item. If this same slot is hit,
                        // Equip fills it again.
                        Player.EquipmentItem eqItem = item;
                        item = null;
                        controler.inventory.Equip(lastInputPosition, eqItem);
                        controler.holded.Hide();
                        controler.inventory.UnHighlightSlots();
                    }
                    else
                    {
                        controler.ShowPopup(item);
                    }
                }
                break;
        }
        movement = StoreSlot.MovementType.Non;
    }

    public void Show()
    {
        Show(0);
    }
    
    /// <summary>
    /// UnEquip runs first, so a null or wrongly typed item still leaves the slot empty and returns
    /// false. On success the item is marked Equiped, a weapon shows curAmmo in three digits (7
    /// becomes "007"), and the item is written onto the ship when the list has an entry at number.
    /// </summary>
    public bool Equip(Player.EquipmentItem i)
    {
        
        UnEquip();
        item = null;
        if (i == null)
        {
            return false;
        }
        if (slotType != i.type)
        {
            return false;
        }
        item = i;
        if (item.atlas != null)
        {
            iconSprite.SetSprite(item.atlas, item.atlas.GetIndexByName(item.textureName));
            iconSprite.ForceUpdateMesh(iconSprite.meshFilter.mesh);
        }
        item.State = Player.Item.AvalibleState.Equiped;
        
        if (item.type == Player.EquipmentItem.EquipmentType.Weapon)
        {
            int ammo = ((Player.EquipmentWeapon) item).curAmmo;
            if (ammoSlot!=null)
                ammoSlot.SetActiveRecursively(true);
            ammoCount.text = ammo.ToString("000");
        }

        int ship = PlayerPrefs.GetInt("SelectShip", 0);
        if (controler.player.angar.ships.Count>ship)
        {
            Player.Ship curShip = controler.player.angar.ships[ship];
            switch (slotType)
            {
                case Player.EquipmentItem.EquipmentType.Weapon:
                    if (curShip.weapons.Count>number)
                    {
                        curShip.weapons[number] = item as Player.EquipmentWeapon;
                    }
                    break;
                case Player.EquipmentItem.EquipmentType.Armor:
                    curShip.armor = item as Player.EqupmentArmor;
                    break;
                case Player.EquipmentItem.EquipmentType.Droid:
                    if (curShip.droids.Count > number)
                    {
                        curShip.droids[number] = item as Player.EqupmentDroid;
                    }
                    break;
                case Player.EquipmentItem.EquipmentType.Laser:
                    curShip.laser = item as Player.EqupmentLaser;
                    break;
            }
        }
        // Both publishers are notified only when an item was actually equipped.
        Player.triggerHandlerPublesher.EqupItem(i);
        Player.syncPublesher.Synced();

        return true;
    }

    /// <summary>
    /// Only weapon items show a count; the ammo holder is re-enabled if it was hidden.
    /// </summary>
    public void RebuildAmmoCaunt()
    {
        if (item == null)
        {
            return;
        }
        if (item.type != Player.EquipmentItem.EquipmentType.Weapon)
        {
            return;
        }
        if (ammoSlot != null && !ammoSlot.active)
            ammoSlot.SetActiveRecursively(true);
        ammoCount.text = ((Player.EquipmentWeapon) item).curAmmo.ToString("000");
    }


    /// <summary>
    /// Reads the item that the ship holds for this slot into item and resets its state from
    /// player.ChecState, mapping Equiped to Purchased. It then clears the ship's weapon, armor or
    /// droid entry, clears the icon and reports a sync.
    /// </summary>
    public void UnEquip()
    {
        item = null;
        int ship = PlayerPrefs.GetInt("SelectShip", 0);

        Player.Ship curShip = controler.player.angar.ships[ship];
        switch (slotType)
        {
            case Player.EquipmentItem.EquipmentType.Laser:
                item = curShip.laser;
                break;
            case Player.EquipmentItem.EquipmentType.Weapon:
                ammoCount.text = string.Empty;
                if (curShip.weapons.Count > number)
                {
                    item = curShip.weapons[number];
                }
                if (ammoSlot!=null && ammoSlot.active)
                    ammoSlot.SetActiveRecursively(false);
                break;
            case Player.EquipmentItem.EquipmentType.Armor:
                item = curShip.armor;
                break;
            case Player.EquipmentItem.EquipmentType.Droid:
                if (curShip.droids.Count > number)
                {
                    item = curShip.droids[number];
                }
                break;
        }

        if (item != null)
        {
            Player.Item.AvalibleState avs = controler.player.ChecState(item);
            switch (avs)
            {
                case Player.Item.AvalibleState.Locked:
                    item.State = Player.Item.AvalibleState.Locked;
                    break;
                case Player.Item.AvalibleState.OnSale:
                    item.State = Player.Item.AvalibleState.OnSale;
                    break;
                case Player.Item.AvalibleState.Purchased:
                    item.State = Player.Item.AvalibleState.Purchased;
                    break;
                case Player.Item.AvalibleState.Equiped:
                    item.State = Player.Item.AvalibleState.Purchased;
                    break;
            }
            
        }
        switch (slotType)
        {
            case Player.EquipmentItem.EquipmentType.Weapon:
                if (curShip.weapons.Count > number)
                {
                    curShip.weapons[number] = null;
                }
                break;
            case Player.EquipmentItem.EquipmentType.Armor:
                curShip.armor = null;
                break;
            case Player.EquipmentItem.EquipmentType.Droid:
                if (curShip.droids.Count > number)
                {
                    curShip.droids[number] = null;
                }
                break;
        }
        iconSprite.Clear();
        Player.syncPublesher.Synced();
    }

    /// <summary>
    /// Collapses the slot to zero height first. Only available slots then spring to full size after
    /// delay t, so unavailable ones stay flat.
    /// </summary>
    public void Show(float t)
    {
        iTween.StopByName(gameObject, "Scaler");
        transform.localScale = new Vector3(3, 0, 1);
        if (!available)
        {
            return;
        }
        iTween.ScaleTo(gameObject,
            iTween.Hash("name", "Scaler", "y", 1f, "x", 1f, "time", .5f, "looptype",
                        iTween.LoopType.none, "easetype", iTween.EaseType.spring,"delay",t));
    }

    /// <summary>
    /// Shrinks only the height, over 0.3 s; Show restores both width and height.
    /// </summary>
    public void Hide()
    {
        iTween.StopByName(gameObject, "Scaler");
        iTween.ScaleTo(gameObject,
           iTween.Hash("name", "Scaler", "y", 0f, "time", .3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear,"delay",0f));
    }

}
