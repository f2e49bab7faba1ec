using UnityEngine;

/// <summary>
/// Бабль
/// </summary>
public class GDLPt:GameDamagerLoot
{
    public override void OnPicked ()
    {
        //защита от неналичия лута, в случае  столкновения с астероидом
        if (Mapper.mapper != null)
        {
            // Player scales the gain by ptFactor, as the popup text below does.
            Mapper.mapper.player.PT += pt;
            Player.syncPublesher.Synced();
        }

        if (dieBlow.Count > 0)
        {
            
            GameObject boom = dieBlow[0];
            if (boom != null)
            {
                
                GameObject popup = Instantiate (boom, transform.position, Quaternion.identity) as GameObject;
                if (popup != null)
                {

                    //прикол для отображения вспрыска PT
                    popup.transform.parent = Mapper.ShipCam.transform;

                    //вивод колличетсва
                    exSpriteFont spr = popup.GetComponent<exSpriteFont> ();
                    if (spr != null)
                    {
                        spr.text = Mathf.RoundToInt (pt * Player.ptFactor).ToString () + " PT";
                        spr.renderCamera = Mapper.ShipCam;
                    }
                    //двіжение
                    iTween.MoveBy (popup, Vector3.back * 10, 2);
                    // Destroyed when the 2 second move ends.
                    Destroy (popup, 2f);
                }
            }
        }
    
    }
}
