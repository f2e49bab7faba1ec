/*
 * Area lightning. On Ini it picks up to maxCount eligible enemies within actionRadius of the
 * cursor's enemy, nearest to the ship first, and draws a trail from the ship to each. All of them
 * take the full colisionDamag after a short delay. After chargeTime seconds it dies and spawns
 * blowPrefab at every position recorded at Ini; without a cursor target it only draws a trail to a
 * fixed point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GDALightningThunder : GDAMissleLighning
{
    #region public vars
    
    public GameObject blowPrefab;
    
    public float maxCount;
    
    public float actionRadius;

    #endregion

    #region private vars
    
    private IEnumerable<TargetCursor.PotentialEnemy> targets = new List<TargetCursor.PotentialEnemy>();

    private List<Vector3> targetPositions = new List<Vector3>(); 

    private float timer;
    
    #endregion
    
    #region behaviour

    /// <summary>
    /// The iterator is lazy, and maxCount is a float: with maxCount 2.5 and five enemies in range,
    /// the loop runs while i &lt; 2.5 and yields 3 targets.
    /// </summary>
    private IEnumerable<TargetCursor.PotentialEnemy> GetTargets(Vector3 enemyPos)
    {
        List<TargetCursor.PotentialEnemy> inSphere = PotentialEnemies.Where(enemy =>
        Vector3.Distance(enemyPos, enemy.gObject.transform.position) <= actionRadius * Tic.ticUnit).
            OrderBy(enemy => Vector3.Distance(ShipTransform.position, enemy.gObject.transform.position)).ToList();
        
        for (int i = 0; i < Mathf.Min(inSphere.Count, maxCount); i++)
        {
            yield return inSphere[i];
        }
    }
    
    public override void Ini()
    {
        base.Ini();

        TrailInfo.randomness = randomness;
        TrailInfo.segmentLength = zigPeriod;

        targeting = false;

        DieOnTargetPos = false;

        if (TargetCursor.Enemy != null)
        {
            // ToList freezes the chosen targets, so SetDamag later damages the same set instead of
            // running the query again.
            targets = GetTargets(TargetCursor.Enemy.gObject.transform.position).ToList();
            foreach (var target in targets)
            {
                trails.Add(new TrailInfo(ShipTransform, target.gObject.transform, linePrefab));
                // The positions are stored now because the targets may be gone by the time Die
                // spawns the explosions.
                targetPositions.Add(target.gObject.transform.position);
            }
            
            root.transform.position = TargetCursor.Enemy.gObject.transform.position;
            
            StartCoroutine(SetDamag());
        }
        else
        {
            var dist = maxDistance * Tic.ticUnit;
            targetVector = (Mapper.mapper.targetCursor.position - ShipTransform.position).normalized * dist +
                           ShipTransform.position;
            
            root.transform.position = targetVector;
            trails.Add(new TrailInfo(ShipTransform, targetVector, linePrefab));
        }
    }

    private IEnumerator SetDamag()
    {
        yield return new WaitForSeconds(0.01f);

        foreach (var enemy in targets)
        {
            enemy.gObject.InDamage(colisionDamag, this, root.transform.position);
        }
    }
    
    public override void Move()
    {
        base.Move();

        timer += Time.deltaTime;
        // This missile does no per-frame work beyond the trails; it simply expires after
        // chargeTime.
        if (timer >= chargeTime)
        {
            Die();
            return;
        }
    }

    public override void Die()
    {
        foreach (var pos in targetPositions)
        {
            Instantiate(blowPrefab, pos, Quaternion.identity);
        }
        
        base.Die();
    }
    
    #endregion

}
