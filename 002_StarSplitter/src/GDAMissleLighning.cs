/*
 * The abstract base for lightning weapons. It keeps a blacklist of enemies already hit and a list
 * of jagged LineRenderer trails, which are regenerated on every Move and destroyed on Die. It also
 * supplies the eligible-enemy query and a nearest-enemy search for subclasses. Subclasses add
 * trails in Ini and choose when to die; a trail needs the line prefab to carry a LineRenderer, or
 * it draws nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class GDAMissleLighning:GDAMissle
{
    #region public vars
	
    public GameObject linePrefab;
	
    public float maxDistance;
	
    public float randomness;
	
    public float zigPeriod;
	
    public float chargeTime = 0.2f;
    
    #endregion
    
    #region consts
	
    /// <summary>
    /// In tick units; candidates must be at least this far ahead of the ship along Z.
    /// </summary>
    protected const float zMin = 0.1f;
	
    private const string WebName = "web01";
	
    /// <summary>
    /// The lower bound for segmentLength, which keeps the point count finite.
    /// </summary>
    private const float delta = 0.005f;
    
    #endregion

    #region private vars
    
    protected List<TargetCursor.PotentialEnemy> blackList = new List<TargetCursor.PotentialEnemy>();
	
    protected List<TrailInfo> trails = new List<TrailInfo>();
    
    /// <summary>
    /// Rebuilt on every access: it keeps enemies that are not undead, neutral or loot, lie more
    /// than zMin ahead of the ship and within maxDistance tick units of it, and are not
    /// blacklisted.
    /// </summary>
    protected List<TargetCursor.PotentialEnemy> PotentialEnemies
    {
        get
        {
            return TargetCursor.potentialEnemys.Where(enemy =>
            enemy.gObject != null && (enemy.gObject.side != GameDamager.ConflictSide.Undead) &&
            (enemy.gObject.side != GameDamager.ConflictSide.Non) && 
            enemy.gObject.cObj != GameDamager.ConflictObject.Loot &&
            ((enemy.gObject.transform.position.z - ShipTransform.position.z > zMin * Tic.ticUnit) &&
            Vector3.Distance(ShipTransform.position, enemy.gObject.transform.position) <
            maxDistance * Tic.ticUnit) && !blackList.Contains(enemy)).ToList();
        }
    }
    
    #endregion
    
    #region behaviour
    
    protected TargetCursor.PotentialEnemy FindEnemy()
    {
        if (PotentialEnemies.Count <= 0)
            return null;

        // Nearest is measured from this missile's root, not from the ship.
        return PotentialEnemies.OrderBy(enemy =>
        Vector3.Distance(enemy.gObject.transform.position, root.transform.position)).First();
    }
	
    public override void Move()
    {
        base.Move();
		
        //обновляем трейлы
        foreach (var trail in trails)
        {
            trail.UpdateTrail();
        }
    }
    
    public override void Die()
    {
        foreach (var trail in trails)
        {
            if (trail != null)
            {
                Destroy(trail.GameObject);
            }
        }

        base.Die();
    }
    
    protected Transform ShipTransform
    {
        get
        {
            if (Mapper.mapper != null && Mapper.mapper.curShip != null)
            {
                return Mapper.mapper.curShip.transform;
            }

            // Null when there is no current ship; callers dereference it.
            return null;
        }
    }
    
    /// <summary>
    /// One drawn bolt between two ends, each either a live Transform or a fixed point. When an end
    /// Transform is gone, the last position cached by UpdateTrail is used.
    /// </summary>
    protected class TrailInfo
    {
        private Vector3 startPos;

        private Vector3 endPos;

        public TrailInfo(Transform startTarget, Transform endTarget, GameObject linePrefab) :
        this(linePrefab)
        {
            StartTransform = startTarget;
            EndTransform = endTarget;

            UpdateTrail();
        }

        public TrailInfo(Transform startTarget, Vector3 endTarget, GameObject linePrefab) :
        this(linePrefab)
        {
            StartTransform = startTarget;
            endPos = endTarget;

            UpdateTrail();
        }

        public TrailInfo(Vector3 startTarget, Transform endTarget, GameObject linePrefab) :
        this(linePrefab)
        {
            startPos = startTarget;
            EndTransform = endTarget;

            UpdateTrail();
        }

        private int pointsCount = 1;

        /// <summary>
        /// Static, so these values are shared by all trails; each subclass Ini overwrites them, and
        /// the latest values apply to every trail on screen.
        /// </summary>
        public static float randomness = 0.1f;

        public static float segmentLength = 0.05f;

        private TrailInfo(GameObject linePrefab)
        {
            // Without a prefab, or without a LineRenderer on it, Trail stays null and UpdateTrail
            // does nothing.
            if(linePrefab == null) return;

            GameObject = Instantiate(linePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            if (GameObject != null)
            {
                Trail = GameObject.GetComponent<LineRenderer>();
                if(Trail == null) return;
            }
        }

        public GameObject GameObject { get; private set; }

        public LineRenderer Trail { get; private set; }

        public Transform StartTransform { get; set; }

        public Transform EndTransform { get; set; }

        public void UpdateTrail()
        {
            if (Trail == null)
                return;

            //точки начала и конца трейла
            if (StartTransform != null)
            {
                // The live positions are cached so a destroyed end still has a last known point.
                startPos = StartTransform.position;
            }

            if (EndTransform != null)
            {
                endPos = EndTransform.position;
            }

            //кол-во точек разбивки
            segmentLength = Mathf.Clamp(segmentLength, delta, segmentLength);
            // For a length of 10, segmentLength 0.05 and ticUnit 20, the step is 1, giving 10
            // inner points and 12 vertices including both ends.
            pointsCount = Mathf.FloorToInt(Vector3.Distance(StartPos, EndPos) /
                                           (segmentLength * Tic.ticUnit));
            Trail.SetVertexCount(pointsCount + 2);

            //первая
            Trail.SetPosition(0, StartPos);

            for (int n = 1; n <= pointsCount; n++)
            {
                //основной вектор
                Vector3 vPath = (EndPos - StartPos).normalized * segmentLength * Tic.ticUnit * n;
				
                //смещение точки
                Vector3 vU = Vector3.forward * vPath.magnitude;

                //матрица поворота от вектора трейла
                Quaternion mtx = Quaternion.FromToRotation(vU, vPath);
				
                // The random x and y become sideways jitter once rotated, and they are rolled
                // again on each update, so the bolt flickers every frame.
                vU.x = Random.Range(-randomness * Tic.ticUnit, randomness * Tic.ticUnit);
                vU.y = Random.Range(-randomness * Tic.ticUnit, randomness * Tic.ticUnit);
				
                //применение матрицы поворота
                Matrix4x4 trs = Matrix4x4.TRS(Vector3.zero, mtx, Vector3.one);
                Vector3 vD = trs.MultiplyVector(vU);
                Trail.SetPosition(n, StartPos + vD);
            }
            //последняя
            Trail.SetPosition(pointsCount + 1, EndPos);
        }

        public Vector3 StartPos
        {
            get
            {
                // A live Transform wins over the stored point.
                return StartTransform == null ? startPos : StartTransform.position;
            }
        }

        public Vector3 EndPos
        {
            get
            {
                return EndTransform == null ? endPos : EndTransform.position;
            }
        }
    }
    #endregion
}
