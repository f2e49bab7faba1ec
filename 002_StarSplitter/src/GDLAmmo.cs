using UnityEngine;
using StarSplitter;
/// <summary>
/// Supplies ammunition for all weapons with the name of weaponName 
/// </summary>
public class GDLAmmo:GameDamagerLoot
{
    #region Fields

    /// <summary>
    /// Null when the player has no item named weaponName, or it is not a weapon; OnPicked checks
    /// this.
    /// </summary>
    private Player.EquipmentWeapon item;

    /// <summary>
    /// Weapon symbol
    /// </summary>
    public exSprite ico;

    /// <summary>
    /// Minimal loot
    /// </summary>
    public int countMin;
    /// <summary>
    /// Maximum loot
    /// </summary>
    public int countMax;

    /// <summary>
    /// Loot, currently
    /// </summary>
    private int curAmmo;


    /// <summary>
    /// The name of the weapon found in Angar
    /// </summary>
    public string weaponName = string.Empty;

    #endregion

    #region properties from GameDamagerLoot
    public float Weight
    {
        get;
        set;
    }

    public float MinWeight
    {
        get;
        set;
    }

    public float MaxWeight
    {
        get;
        set;
    }
    #endregion


    public override void Ini()
    {       
        base.Ini();
        item = Mapper.mapper.player.FindItem(weaponName) as Player.EquipmentWeapon;

        if (item == null)
            return;

        // if there is a mark, set
        if (ico!=null)
        {
            // The icon is set from the item's own atlas, so it shows which weapon the ammo is for.
            ico.SetSprite(item.atlas, item.atlas.GetIndexByName(item.textureName), false);
            ico.ForceUpdateMesh(ico.meshFilter.mesh);
        }

        //calculation of current loot ticket weight
        float k = (Weight -MinWeight) / (MaxWeight - MinWeight);

        // k is where Weight falls between MinWeight and MaxWeight; if the two are equal k is NaN
        // and the Lerp result is not reliable.
        curAmmo = Mathf.RoundToInt( Mathf.Lerp(countMin, countMax, k));        


    }

    public override void OnPicked()
    {
        //protect against failure in the process of a loot and destruction by an asteroid
        if (item == null)
        {
            // With no matching weapon the pickup gives nothing and only removes itself.
            Destroy(root);
            return;
        }

        // Ammo is capped at maxAmmo, so anything over the cap is lost.
        item.curAmmo = Mathf.Min(item.curAmmo + curAmmo, item.maxAmmo);
        Player.syncPublesher.Synced();
        base.OnPicked();
    }


}
