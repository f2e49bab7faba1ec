/*
 * A health pickup. On pick it adds hp, rounded up, to the player's current HP and syncs. It then
 * shows the first dieBlow prefab as a "N HP" label under the ship camera; the label drifts back
 * and is removed after 2 seconds.
 */
using UnityEngine;

/// <summary>
/// Аптечка
/// </summary>
public class GDLHp:GameDamagerLoot
{

    public override void OnPicked ()
    {
        //защита от неналичия лута, в случае  столкновения с астероидом
        if (Mapper.mapper != null)
        {
            // CeilToInt rounds up, so hp 2.3 heals 3, and the popup text uses the same rounding so
            // both show 3.
            Mapper.mapper.player.curHP += Mathf.CeilToInt (hp);
            Player.syncPublesher.Synced();
        }

        if (dieBlow.Count > 0)
        {
            
            GameObject boom = dieBlow[0];
            if (boom != null)
            {
                
                // Only dieBlow[0] is used, as the popup; any other entries are ignored here.
                GameObject popup = Instantiate (boom, transform.position, Quaternion.identity) as GameObject;
                if (popup != null)
                {

                    //прикол для отображения вспрыска hp
                    popup.transform.parent = Mapper.ShipCam.transform;

                    //вивод колличетсва
                    exSpriteFont spr = popup.GetComponent<exSpriteFont> ();
                    if (spr != null)
                    {
                        spr.text = Mathf.CeilToInt (hp).ToString () + " HP";
                        spr.renderCamera = Mapper.ShipCam;
                    }
                    //двіжение
                    iTween.MoveBy (popup, Vector3.back * 10, 2);
                    // The 2 second lifetime matches the 2 second MoveBy, so the label is removed
                    // when its drift ends.
                    Destroy (popup, 2f);
                }
            }
        }
    
    }
  




    
}
