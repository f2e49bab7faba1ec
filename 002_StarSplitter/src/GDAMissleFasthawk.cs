/*
 * Splits one shot into a volley of homing rockets. Ini filters the cursor's candidates to hostile
 * targets within maxDistance of the ship and spawns one rocket aimed at each, stopping when the
 * weapon's ammo is reached. It then removes itself at once. With no candidates, a single rocket
 * flies toward a point in the cursor direction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GDAMissleFasthawk : GDAMissle
{
    #region public vars
    
    public GameObject rocketPrefab;
    
    public float maxDistance;
    
    #endregion

    #region consts
    
    private const string WebName = "web01";

    #endregion

    #region private vars
    
    /// <summary>
    /// Rebuilt on every access, excluding undead, neutral, player, missile, loot and web01 objects
    /// and anything beyond maxDistance tick units from the ship.
    /// </summary>
    private List<TargetCursor.PotentialEnemy> PotentialEnemies
    {
        get
        {
            return TargetCursor.potentialEnemys.Where(enemy => enemy != null && enemy.gObject != null &&
            enemy.gObject.side != GameDamager.ConflictSide.Undead && enemy.gObject.side != GameDamager.ConflictSide.Non &&
            enemy.gObject.side != GameDamager.ConflictSide.Player && enemy.gObject.cObj != GameDamager.ConflictObject.Non &&
            enemy.gObject.cObj != GameDamager.ConflictObject.Missle &&
            enemy.gObject.cObj != GameDamager.ConflictObject.Loot && Vector3.Distance(enemy.gObject.transform.position, 
            ShipPosition) < Tic.UnitFromTic(maxDistance) && enemy.gObject.name != WebName).ToList();
        }
    }

    #endregion

    #region behaviour

    public override void Ini()
    {
        base.Ini();

        if (PotentialEnemies.Count <= 0)
        {
            InitRocket(null);
        }
        else
        {
            Player.EquipmentWeapon weaponItem = WeaponItem as Player.EquipmentWeapon;
            int spawnedRocketsCount = 0;

            foreach (var enemy in PotentialEnemies)
            {
                if (enemy != null && enemy.gObject != null)
                {
                    InitRocket(enemy);
                    
                    spawnedRocketsCount++;
                    
                    // With curAmmo 3 and five enemies, the third rocket reaches the limit, the
                    // loop stops, and curAmmo drops by 2 to 1; the first rocket is not charged
                    // here.
                    if (weaponItem != null && weaponItem.curAmmo <= spawnedRocketsCount)
                        break;
                }
            }

            if (weaponItem != null)
                weaponItem.curAmmo -= (spawnedRocketsCount - 1);
        }

        Die();
    }

    private void InitRocket(TargetCursor.PotentialEnemy enemy)
    {
        var rocket = Instantiate(rocketPrefab, root.transform.position, Quaternion.identity) as GameObject;
        if (rocket != null)
        {
            var gdaMissle = rocket.GetComponent<GDAMissle>();
            if (gdaMissle != null)
            {
                gdaMissle.colisionDamag = colisionDamag;
                if (enemy == null)
                {
                    // A one-tick point along the ship-to-cursor direction gives an untargeted
                    // rocket a heading.
                    float dist = Tic.UnitFromTic(1);
                    gdaMissle.targetVector = (Mapper.mapper.targetCursor.position - ShipPosition).normalized * dist + ShipPosition;
                }
                else
                {
                    gdaMissle.targetTransform = enemy.gObject.transform;
                }
                gdaMissle.targeting = true;
                gdaMissle.speedMove = speedMove;
                gdaMissle.side = GameDamager.ConflictSide.Player;
                // The rockets reuse this missile's emitter, which GDAMissle.Ini reads.
                gdaMissle.emiter = emiter;

                gdaMissle.Ini();
            }
        }
    }

    #endregion
}
