/*
 * Chain lightning. When the cursor has a target, Ini snaps onto that enemy, draws a trail from the
 * ship and damages it after a short delay. After that, every chargeTime seconds Move jumps to the
 * nearest enemy not yet hit, halving the damage and adding a trail from the previous victim. It
 * dies when the jumps run out, no enemy is left, or a victim comes too close to the ship along Z.
 * Without a cursor target it flies to a point and dies after one charge.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public sealed class GDALightningFlash : GDAMissleLighning
{
    #region public vars
    
    /// <summary>
    /// The number of hits including the first one: with count 4 and a colisionDamag of 40, the hits
    /// deal 40, 20, 10 and 5.
    /// </summary>
    public int count = 4;

    #endregion
    
    #region private vars
    
    private TargetCursor.PotentialEnemy nextEnemy;
    
    private TargetCursor.PotentialEnemy prevEnemy;
    
    /// <summary>
    /// The last known position of the previous victim, used as the trail start if that enemy has
    /// been destroyed.
    /// </summary>
    private Vector3 prevEnemyPos;
    
    private float timer;
    
    private float currentDamag;
    
    /// <summary>
    /// Stays false when Ini found no target, which makes the first charged Move call Die.
    /// </summary>
    private bool isSnapped;
    
    #endregion
    
    #region behaviour

    public override void Ini()
    {
        base.Ini();

        TrailInfo.randomness = randomness;
        TrailInfo.segmentLength = zigPeriod;

        targeting = false;

        DieOnTargetPos = false;

        currentDamag = colisionDamag;

        if (TargetCursor.Enemy != null)
        {
            nextEnemy = TargetCursor.Enemy;
            prevEnemy = nextEnemy;
            prevEnemyPos = prevEnemy.gObject.transform.position;
            trails.Add(new TrailInfo(ShipTransform, nextEnemy.gObject.transform, linePrefab));
            root.transform.position = nextEnemy.gObject.transform.position;

            StartCoroutine(SetDamag());

            blackList.Add(nextEnemy);

            count--;

            isSnapped = true;
        }
        else
        {
            // Without a target, the end point lies maxDistance tick units from the ship along the
            // ship-to-cursor direction.
            var dist = maxDistance * Tic.ticUnit;
            targetVector = (Mapper.mapper.targetCursor.position - ShipTransform.position).normalized * dist +
                           ShipTransform.position;
            
            root.transform.position = targetVector;
            trails.Add(new TrailInfo(ShipTransform, targetVector, linePrefab));
        }
    }

    /// <summary>
    /// The damage is delayed by 0.01 s instead of being applied inside Ini.
    /// </summary>
    private IEnumerator SetDamag()
    {
        yield return new WaitForSeconds(0.01f);

        nextEnemy.gObject.InDamage(currentDamag, this, root.transform.position);
    }
    
    public override void Move()
    {
        base.Move();

        timer += Time.deltaTime;
        if (timer < chargeTime)
        {
            return;
        }
        
        if (!isSnapped || count <= 0)
        {
            Die();
            return;
        }

        // FindEnemy measures from root, which sits on the previous victim, so each jump goes to
        // the enemy nearest the last hit.
        nextEnemy = FindEnemy();
        if (nextEnemy != null && nextEnemy.gObject != null)
        {
            count--;
            currentDamag *= 0.5f;
            
            if (prevEnemy != null && prevEnemy.gObject != null)
            {
                trails.Add(new TrailInfo(prevEnemy.gObject.transform, nextEnemy.gObject.transform, linePrefab));
            }
            else
            {
                trails.Add(new TrailInfo(prevEnemyPos, nextEnemy.gObject.transform, linePrefab));
            }
            
            root.transform.position = nextEnemy.gObject.transform.position;
            nextEnemy.gObject.InDamage(currentDamag, this, nextEnemy.gObject.transform.position);
            blackList.Add(nextEnemy);

            prevEnemy = nextEnemy;
            prevEnemyPos = prevEnemy.gObject.transform.position;
        }
        else
        {
            Die();
            return;
        }

        // Any victim whose z is less than zMin tick units ahead of the ship ends the chain.
        if (blackList.Any(enemy => enemy != null && enemy.gObject != null &&
            enemy.gObject.transform.position.z - ShipTransform.position.z < zMin * Tic.ticUnit))
        {
            Die();
            return;
        }
        
        //очищаем таймер
        timer = 0;
    }

    #endregion
}
