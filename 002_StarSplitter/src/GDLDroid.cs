/*
 * A droid pickup. Ini looks up the player's item named droidName and shows its sprite on ico.
 * OnPicked spawns that item's missle prefab as a live droid. Ini has to run first, or item stays
 * null and picking spawns nothing.
 */
using UnityEngine;
using StarSplitter;

/// <summary>
/// Дроїд
/// </summary>
public class GDLDroid:GameDamagerLoot
{
    /// <summary>
    /// ссима лута
    /// </summary>
    public exSprite ico;

    /// <summary>
    /// название дроида
    /// </summary>
    public string droidName = string.Empty;

    private Player.EqupmentDroid item;

    public override void Ini()
    {
        base.Ini();

        // The cast gives null when droidName matches no item, or matches an item that is not an
        // EqupmentDroid.
        item = Mapper.mapper.player.FindItem(droidName) as Player.EqupmentDroid;

        if (item == null)
            return;

        //если есть картинка, ставим 
        if (ico != null)
        {
            ico.SetSprite(item.atlas, item.atlas.GetIndexByName(item.textureName), false);
            ico.ForceUpdateMesh(ico.meshFilter.mesh);
        }

        
    }

    public override void OnPicked()
    {
        // The base pickup runs before the item check, so it happens even when no droid can be
        // spawned.
        base.OnPicked();

        //защита от неналичия лута, в случае  столкновения с астероидом
        if (item == null)
        {
            return;
        }
       

        GameObject missle = Instantiate(item.misslePrefab, transform.position, Quaternion.identity) as GameObject;
        if (missle == null)
            return;

        missle.name = item.name;

        GDADroid droid = missle.GetComponent<GDADroid>();
        if (droid != null)
        {
            // The item is registered in lootSystem.droids only when the spawned prefab carries
            // GDADroid; otherwise the instance is destroyed below.
            Mapper.mapper.lootSystem.droids.Add(item);
            droid.droidItem = item;
            droid.Ini();
          
          
        }
        else
        {
            Destroy(missle);
        }


       
    }






  
}
