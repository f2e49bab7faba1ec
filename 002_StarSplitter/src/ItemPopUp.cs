/*
 * Shows one store item in a popup and lets the player buy it, or buy ammo for it. Show keeps the
 * item and store controller, notes a weapon's starting ammo, fills the labels through Drow, and
 * scales the panel in. Buy, AddAmmo and their callbacks go through the player object and close the
 * popup through the camera controller. Del scales the panel out and destroys it through DestroyIt.
 * Once Del has run, the destroing flag makes later Show calls do nothing. On closing, the player
 * is saved to disk only if a weapon's ammo went up.
 */
using System;
using UnityEngine;

[AddComponentMenu("DorleVel/Item/ItemPopUp")]
public class ItemPopUp : MonoBehaviour
{
	public LocalizationContent localizationContent;

	/// <summary>
	/// Item shown by this popup; Show sets it, and every other method reads it.
	/// </summary>
	private Player.EquipmentItem item;

	/// <summary>
	/// Set by Del and never cleared, so a popup that is closing ignores Show.
	/// </summary>
	private bool destroing;

	public exSprite icon;

	public exSpriteFont itemname;

	public exSpriteFont itemDescription;

	public exSpriteFont ammoCount;

	public exSpriteFont ammoCost;

	public exSpriteFont ammoMax;

	public GameObject button;

	public GameObject ammoObj;

	public exSpriteFont cost;

	public exSpriteFont stat;

	public AmmoAddInput ammoAddOne;

	public AmmoAddInput ammoAddTen;

	private StoreControler controler;

	private string upText;

	private string buyText;

	private string equipedText;

	private string lockedText;

	/// <summary>
	/// Weapon ammo when Show ran; SavePlayer compares against it to decide whether anything needs
	/// writing to disk.
	/// </summary>
	private int startAmmo;

	/// <summary>
	/// The laser upgrade Buy asked to purchase, kept so BuyLaserRecvest can equip it once the
	/// purchase is approved.
	/// </summary>
	private Player.EquipmentItem next;

	/// <summary>
	/// Reads the localized button texts. If there is no localization content or no buttons info,
	/// the four text fields stay null and the labels built from them lose their prefix.
	/// </summary>
	private void Awake()
	{
		ButtonsInfo buttonsInfo = null;
		if (this.localizationContent != null)
		{
			buttonsInfo = this.localizationContent.GetButtonsInfo();
		}
		if (buttonsInfo == null)
		{
			return;
		}
		this.upText = buttonsInfo.laserUpText;
		this.buyText = buttonsInfo.buyText;
		this.equipedText = buttonsInfo.equipedOnText;
		this.lockedText = buttonsInfo.lockedText;
	}

	public void Show(Player.EquipmentItem it, StoreControler store)
	{
		this.Show(it, store, 0f);
	}

	/// <summary>
	/// The popup starts squashed flat and wide at (4, 0, 1) and springs to full size over 0.3
	/// seconds after the given delay. The tween is named "Scale" so that Del can stop it before it
	/// finishes.
	/// </summary>
	public void Show(Player.EquipmentItem it, StoreControler store, float delay)
	{
	    if (this.destroing)
	    {
	        return;
	    }
	    this.item = it;
	    this.controler = store;
	    // A null item ends the popup right away, without drawing or animating.
	    if (this.item == null)
	    {
	        this.DestroyIt();
	        return;
	    }
	    // This uses an is check, so any weapon subtype records its starting ammo; the ammo
	    // readouts in Drow need the exact type.
	    if (this.item != null && this.item is Player.EquipmentWeapon)
	    {
	        this.startAmmo = (this.item as Player.EquipmentWeapon).curAmmo;
	    }
	    this.Drow();
	    base.transform.localScale = new Vector3(4f, 0f, 1f);
	    this.controler.savedItem = it;
	    iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
	    {
	        "name",
	        "Scale",
	        "scale",
	        new Vector3(1f, 1f, 1f),
	        "time",
	        0.3f,
	        "delay",
	        delay,
	        "looptype",
	        iTween.LoopType.none,
	        "easetype",
	        iTween.EaseType.easeOutBack
	    }));
	}

	/// <summary>
	/// Fills the labels from the item's type and availability state. It destroys the buy button or
	/// the ammo panel when they don't apply, and destroyed objects can't come back, so each popup
	/// instance matches a single state.
	/// </summary>
	private void Drow()
	{
	    if (this.item == null)
	    {
	        return;
	    }
	    if (this.item.atlas != null)
	    {
	        this.icon.SetSprite(this.item.atlas, this.item.atlas.GetIndexByName(this.item.textureName), false);
	        this.icon.ForceUpdateMesh(this.icon.meshFilter.mesh);
	    }
	    if (this.itemname != null)
	    {
	        this.itemname.text = this.item.localizedName;
	    }
	    switch (this.item.type)
	    {
	    case Player.EquipmentItem.EquipmentType.Weapon:
	        switch (this.item.State)
	        {
	        case Player.Item.AvalibleState.Locked:
	            // The unlock hint is used when it is non-empty, otherwise the normal description.
	            this.itemDescription.text = ((!(this.item.unlockDescription != string.Empty)) ? this.item.description : this.item.unlockDescription);
	            this.stat.text = this.lockedText;
	            this.ammoAddOne.IsActive = false;
	            this.ammoAddTen.IsActive = false;
	            UnityEngine.Object.Destroy(this.button);
	            break;
	        case Player.Item.AvalibleState.OnSale:
	            this.itemDescription.text = ((!(this.item.purchaseDescroption != string.Empty)) ? this.item.description : this.item.purchaseDescroption);
	            // A real-money price takes priority over a points price. For example, costIAP 0
	            // and costPoints 500 give "<buyText> 500 pt".
	            if (this.item.costIAP > 0f)
	            {
	                this.cost.text = this.buyText + " " + this.item.costIAP + " $";
	            }
	            else
	            {
	                this.cost.text = this.buyText + " " + this.item.costPoints + " pt";
	            }
	            this.ammoAddOne.IsActive = false;
	            this.ammoAddTen.IsActive = false;
	            break;
	        case Player.Item.AvalibleState.Purchased:
	            this.itemDescription.text = this.item.description;
	            UnityEngine.Object.Destroy(this.button);
	            break;
	        case Player.Item.AvalibleState.Equiped:
	            this.itemDescription.text = this.item.description;
	            // The status shows the equipped text followed by whatever ShipEqupedItem returns
	            // for this item.
	            this.stat.text = this.equipedText + " " + this.controler.player.ShipEqupedItem(this.item);
	            UnityEngine.Object.Destroy(this.button);
	            break;
	        }
	        // This compares the exact type, so a class derived from EquipmentWeapon gets no ammo
	        // count, ammo cost or max ammo.
	        if (this.item.GetType() == typeof(Player.EquipmentWeapon))
	        {
	            this.AmmoCount();
	            this.ammoCost.text = (this.item as Player.EquipmentWeapon).costAmmo + " pt";
	            this.ammoMax.text = (this.item as Player.EquipmentWeapon).maxAmmo.ToString();
	        }
	        break;
	    case Player.EquipmentItem.EquipmentType.Armor:
	    case Player.EquipmentItem.EquipmentType.Droid:
	        // Armor and droids have no ammo, so the ammo panel is removed in every state.
	        UnityEngine.Object.Destroy(this.ammoObj);
	        switch (this.item.State)
	        {
	        case Player.Item.AvalibleState.Locked:
	            this.itemDescription.text = ((!(this.item.unlockDescription != string.Empty)) ? this.item.description : this.item.unlockDescription);
	            this.stat.text = this.lockedText;
	            UnityEngine.Object.Destroy(this.button);
	            break;
	        case Player.Item.AvalibleState.OnSale:
	            this.itemDescription.text = ((!(this.item.purchaseDescroption != string.Empty)) ? this.item.description : this.item.purchaseDescroption);
	            if (this.item.costIAP > 0f)
	            {
	                this.cost.text = this.buyText + " " + this.item.costIAP + " $";
	            }
	            else
	            {
	                this.cost.text = this.buyText + " " + this.item.costPoints + " pt";
	            }
	            break;
	        case Player.Item.AvalibleState.Purchased:
	            this.itemDescription.text = this.item.description;
	            UnityEngine.Object.Destroy(this.button);
	            break;
	        case Player.Item.AvalibleState.Equiped:
	            this.itemDescription.text = this.item.description;
	            this.stat.text = this.equipedText + " " + this.controler.player.ShipEqupedItem(this.item);
	            UnityEngine.Object.Destroy(this.button);
	            break;
	        }
	        break;
	    case Player.EquipmentItem.EquipmentType.Laser:
	        this.itemDescription.text = this.item.description;
	        UnityEngine.Object.Destroy(this.ammoObj);
	        // A laser's button buys its next upgrade, and the label shows the upgrade's price.
	        // With no next upgrade, or when the item is not an EqupmentLaser, the button is
	        // removed.
	        if (this.item.GetType() == typeof(Player.EqupmentLaser))
	        {
	            Player.EquipmentItem upgrade = this.controler.player.FindItem((this.item as Player.EqupmentLaser).nextUpgrade);
	            if (upgrade != null)
	            {
	                if (upgrade.costIAP > 0f)
	                {
	                    this.cost.text = this.upText + " " + upgrade.costIAP + " $";
	                }
	                else
	                {
	                    this.cost.text = this.upText + " " + upgrade.costPoints + " pt";
	                }
	            }
	            else
	            {
	                UnityEngine.Object.Destroy(this.button);
	                UnityEngine.Object.Destroy(this.ammoObj);
	            }
	        }
	        else
	        {
	            UnityEngine.Object.Destroy(this.button);
	        }
	        break;
	    }
	}

	/// <summary>
	/// Only the exact weapon type can buy ammo. The purchase result comes back through AddedAmmo
	/// with a success flag and the count.
	/// </summary>
	public void AddAmmo(int c)
	{
	    if (this.item.type != Player.EquipmentItem.EquipmentType.Weapon)
	    {
	        return;
	    }
	    if (this.item.GetType() != typeof(Player.EquipmentWeapon))
	    {
	        return;
	    }
	    this.controler.player.BuyAmmo(this.item as Player.EquipmentWeapon, c, new Player.BuyAmmoRequst(this.AddedAmmo));
	}

	/// <summary>
	/// On success the ammo is added only if it stays within the maximum. For example, 95 of 100
	/// plus 10 is refused, and then nothing is added or published. On failure the popup closes and
	/// the not-enough-money screen opens.
	/// </summary>
	public void AddedAmmo(bool b, int count)
	{
	    if (b)
	    {
	        if (this.item.type != Player.EquipmentItem.EquipmentType.Weapon)
	        {
	            return;
	        }
	        if (this.item.GetType() != typeof(Player.EquipmentWeapon))
	        {
	            return;
	        }
	        if ((this.item as Player.EquipmentWeapon).curAmmo + count > (this.item as Player.EquipmentWeapon).maxAmmo)
	        {
	            return;
	        }
	        (this.item as Player.EquipmentWeapon).curAmmo += count;
	        this.AmmoCount();
	        // Tells trigger listeners about the ammo bought, then refreshes the inventory's ammo
	        // counters so they match the popup.
	        Player.triggerHandlerPublesher.BuyItem(this.item, count);
	        this.controler.inventory.RebuildAmmoCount();
	    }
	    else
	    {
	        this.controler.cameraControler.HideItemPopUp();
	        this.controler.cameraControler.ToNotEnoughMoneyForShip();
	    }
	}

	/// <summary>
	/// Turns off the +1 and +10 inputs when they would pass the maximum, and never turns them back
	/// on. With 91 of 100, +1 stays active and +10 is turned off (101 &gt; 100). The count is
	/// padded to three digits, so 7 shows as "007". The item must be an EquipmentWeapon.
	/// </summary>
	public void AmmoCount()
	{
	    int curAmmo = (this.item as Player.EquipmentWeapon).curAmmo;
	    int maxAmmo = (this.item as Player.EquipmentWeapon).maxAmmo;
	    if (curAmmo + 1 > maxAmmo)
	    {
	        this.ammoAddOne.IsActive = false;
	    }
	    if (curAmmo + 10 > maxAmmo)
	    {
	        this.ammoAddTen.IsActive = false;
	    }
	    this.ammoCount.text = curAmmo.ToString("000");
	}

	public void Del()
	{
	    this.Del(0f);
	}

	/// <summary>
	/// Writes the player to disk only when a weapon now has more ammo than it had when Show ran.
	/// </summary>
	private void SavePlayer()
	{
	    if (this.controler != null &&
	        this.controler.player != null &&
	        this.item != null &&
	        this.item is Player.EquipmentWeapon &&
	        (this.item as Player.EquipmentWeapon).curAmmo > this.startAmmo)
	    {
	        this.controler.player.SaveOnDisk();
	    }
	}

	/// <summary>
	/// Saving comes first, so it happens even if the tween never completes. The scale is reset to
	/// full so that the shrink always starts from (1, 1, 1), even if Show's tween was still
	/// running. The shrink goes to (0, 4, 1), tall and thin, and then calls DestroyIt.
	/// </summary>
	public void Del(float delay)
	{
	    this.SavePlayer();
	    iTween.StopByName(base.gameObject, "Scale");
	    this.destroing = true;
	    base.transform.localScale = new Vector3(1f, 1f, 1f);
	    iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
	    {
	        "name",
	        "unScale",
	        "scale",
	        new Vector3(0f, 4f, 1f),
	        "time",
	        0.3f,
	        "delay",
	        delay,
	        "looptype",
	        iTween.LoopType.none,
	        "easetype",
	        iTween.EaseType.easeInBack,
	        "oncomplete",
	        "DestroyIt"
	    }));
	}

	/// <summary>
	/// Weapons, armor and droids buy the item itself. A laser buys its next upgrade instead, and
	/// nothing happens if there is none.
	/// </summary>
	public void Buy()
	{
	    if (this.item == null)
	    {
	        return;
	    }
	    switch (this.item.type)
	    {
	    case Player.EquipmentItem.EquipmentType.Weapon:
	    case Player.EquipmentItem.EquipmentType.Armor:
	    case Player.EquipmentItem.EquipmentType.Droid:
	        this.controler.player.BuyItem(this.item, new Player.BuyRequst(this.BuyNonLaserRecvest));
	        break;
	    case Player.EquipmentItem.EquipmentType.Laser:
	        this.next = this.controler.player.FindItem((this.item as Player.EqupmentLaser).nextUpgrade);
	        if (this.next != null)
	        {
	            this.controler.player.BuyItem(this.next, new Player.BuyRequst(this.BuyLaserRecvest));
	        }
	        break;
	    }
	}

	/// <summary>
	/// Every answer closes the popup; a declined purchase also opens the not-enough-money screen.
	/// </summary>
	private void BuyNonLaserRecvest(Player.BuyRequestState state)
	{
	    switch (state)
	    {
	    case Player.BuyRequestState.Approved:
	        this.controler.cameraControler.HideItemPopUp();
	        break;
	    case Player.BuyRequestState.Declined:
	        this.controler.cameraControler.HideItemPopUp();
	        this.controler.cameraControler.ToNotEnoughMoneyForShip();
	        break;
	    case Player.BuyRequestState.Waiting:
	        this.controler.cameraControler.HideItemPopUp();
	        break;
	    case Player.BuyRequestState.Error:
	        this.controler.cameraControler.HideItemPopUp();
	        break;
	    }
	}

	private void BuyLaserRecvest(Player.BuyRequestState state)
	{
	    switch (state)
	    {
	    case Player.BuyRequestState.Approved:
	        this.controler.cameraControler.HideItemPopUp();
	        if (this.next != null)
	        {
	            // Slot index 4 of the inventory receives the new laser. If the upgrade after it is
	            // already purchased, that one is equipped too, but the chain is followed only one
	            // step.
	            this.controler.inventory.slots[4].Equip(this.next);
	            Player.EquipmentItem equipmentItem = this.controler.player.FindItem((this.next as Player.EqupmentLaser).nextUpgrade);
	            if (equipmentItem != null && equipmentItem.State == Player.Item.AvalibleState.Purchased)
	            {
	                this.controler.inventory.slots[4].Equip(equipmentItem);
	            }
	        }
	        break;
	    case Player.BuyRequestState.Declined:
	        this.controler.cameraControler.HideItemPopUp();
	        this.controler.cameraControler.ToNotEnoughMoneyForShip();
	        break;
	    case Player.BuyRequestState.Waiting:
	        this.controler.cameraControler.HideItemPopUp();
	        break;
	    case Player.BuyRequestState.Error:
	        this.controler.cameraControler.HideItemPopUp();
	        break;
	    }
	}

	/// <summary>
	/// Called directly for a null item, and by name as the completion callback of the shrink tween
	/// in Del.
	/// </summary>
	private void DestroyIt()
	{
	    UnityEngine.Object.Destroy(base.gameObject);
	}
}
