/*
 * Holds the spawnable entries in a ScriptableObject asset and picks one per request to fill a
 * tic's remaining width. GetSpownObj filters entries by availability, minimum tic, per-tic placing
 * limits and earlier failed rolls. It keeps the fitting entries with the largest minimum width,
 * rolls the chosen one's spawn chance, and returns a clone sized to the space left. A failed roll
 * marks the entry as used and retries, so one call may recurse through several entries before
 * succeeding or returning null. Setting tic to true makes the next call advance cooldowns and
 * reset the per-tic record.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpownObjectsBD : ScriptableObject
{
    [System.Serializable]
    public class SpownObject
    {
        /// <summary>
        /// Tileble and AlonePerTic add no limit here. OnePerTic allows an entry once per tic.
        /// OnePerTicTagget also blocks an entry whose tag matches one already spawned this tic.
        /// </summary>
        public enum Placing
        {
            Tileble,
            OnePerTic,
            AlonePerTic,
            OnePerTicTagget
        }
        [HideInInspector]
        public bool foldoutDamagers = false;
        [HideInInspector]
        public float width = 0;
        public float minWidth = 0;
        public float maxWidth = 0;
        public GameObject prefab;
        [HideInInspector]
        public bool foldout = true;

        public string name = string.Empty;

        public bool available = true;
        public int chanceMax = 100;
        public int chanceBorn = 100;
        public float xOffset = 300;
        public float yOffset = 200;
        public float zOffset = 500;
        /// <summary>
        /// Tics an entry must wait after spawning; bornIntervalCountdown counts them down.
        /// </summary>
        public int bornInterval = 0;

        public Placing placing = Placing.Tileble;
        public int minTic = 0;
        public int bornIntervalCountdown = 0;
        
        public string tag = "Non";

        /// <summary>
        /// The caller receives this copy, so setting width on it leaves the asset's entry
        /// unchanged.
        /// </summary>
        public virtual SpownObject Clon()
        {
            return new SpownObject()
            {
                width = width,

                minWidth = minWidth,
                maxWidth = maxWidth,

                chanceBorn = chanceBorn,
                chanceMax = chanceMax,

                prefab = prefab,

                name = name,

                xOffset = xOffset,
                yOffset = yOffset,
                zOffset = zOffset,

                bornInterval = bornInterval,
                bornIntervalCountdown = bornIntervalCountdown,

                placing = placing,
                minTic = minTic,

                tag = tag,

                foldout = foldout,
                foldoutDamagers = foldoutDamagers,
            };
        }
    }

    
    public List<SpownObject> bd;

    /// <summary>
    /// Entries whose chance roll failed during the current search; cleared on success or when
    /// nothing fits.
    /// </summary>
    protected List<SpownObject> used = new List<SpownObject>();

    /// <summary>
    /// OnePerTic and OnePerTicTagget entries spawned since tic was last true.
    /// </summary>
    protected List<SpownObject> inTic = new List<SpownObject>();

    [HideInInspector]
    public bool tic = true;

    /// <summary>
    /// Cooldowns are serialized with the asset, so they are zeroed whenever it is enabled.
    /// </summary>
    void OnEnable()
    {
        foreach (var o in bd)
        {
            o.bornIntervalCountdown = 0;
        }
    }


    /// <summary>
    /// ticDamagRest is the space left; chanceBoost from 0 to 1 raises both chances toward 100%; returns
    /// null when nothing fits.
    /// </summary>
    public virtual SpownObject GetSpownObj(float ticDamagRest, float chanceBoost, int ticNum)
    {
        // First call of a tic: each cooldown drops by one but never below zero, and the per-tic
        // record starts empty.
        if (tic)
        {
            foreach (
                var o in
                    bd.Where(o => o != null)
                )
            {
                o.bornIntervalCountdown = Mathf.Max(0, o.bornIntervalCountdown - 1);
            }

            inTic = new List<SpownObject>();
        }

        tic = false;

        SpownObject resultObj = null;

        List<SpownObject> resultSpownObjs = new List<SpownObject>();

        foreach (var sObj in bd)
        {
            if (sObj == null)
                continue;
            if (!sObj.available)
                continue;
            if (ticNum < sObj.minTic)
                continue;
            if (used.Contains(sObj))
                continue;

            if(sObj.placing == SpownObject.Placing.OnePerTic && inTic.Contains(sObj))
                continue;

            if (sObj.placing == SpownObject.Placing.OnePerTicTagget && inTic.Contains(sObj))
                continue;
            if (sObj.placing == SpownObject.Placing.OnePerTicTagget && inTic.Any(spownObject => sObj.tag == spownObject.tag))
                continue;

            // The first fitting entry needs minWidth strictly below the space; later ones may
            // equal it. A larger minWidth replaces the candidates, and an equal one joins them.
            // Example: space 100 with minWidths 50, 80, 80 in that order ends with the two 80
            // entries.
            if (resultObj == null && sObj.minWidth < ticDamagRest)
            {
                resultObj = sObj;
                resultSpownObjs.Add(sObj);
            }
            else if(resultObj != null)
            {
                if (sObj.minWidth >= resultObj.minWidth && sObj.minWidth <= ticDamagRest)
                {
                    if (sObj.minWidth == resultObj.minWidth)
                        resultSpownObjs.Add(sObj);
                    else
                    {
                        resultSpownObjs.Clear();
                        resultSpownObjs.Add(sObj);
                    }
                    resultObj = sObj;
                }
            }
        }


        if (resultSpownObjs.Count > 1)
        {
            // Ties are broken uniformly at random.
            int pick = Random.Range(0, resultSpownObjs.Count);
            resultObj = resultSpownObjs[pick];
        }

        if (resultObj == null)
        {
            // Nothing left: the rejected set clears, so the next call sees every entry again.
            used.Clear();
            return null;
        }

        int bornRoll = Random.Range(0, 100);
        // Chance e.g. chanceBorn 40 with chanceBoost 0.5 gives 70%. An entry still on cooldown always
        // fails.
        if (bornRoll < Mathf.Lerp(resultObj.chanceBorn, 100, chanceBoost) && resultObj.bornIntervalCountdown <= 0)
        {
            used.Clear();
            // Starts the cooldown; it only counts down on later tics.
            resultObj.bornIntervalCountdown = resultObj.bornInterval;
            if (resultObj.placing == SpownObject.Placing.OnePerTic
                || resultObj.placing == SpownObject.Placing.OnePerTicTagget)
            {
                inTic.Add(resultObj);
            }
                
            resultObj = resultObj.Clon();

            // Example: space 120, minWidth 60, maxWidth 150. Passing the boosted chanceMax roll
            // gives width 120; otherwise the width is a random value between 60 and 120.
            int widthRoll = Random.Range(0, 100);
            if (widthRoll < Mathf.Lerp(resultObj.chanceMax, 100, chanceBoost))
                resultObj.width = Mathf.Min(ticDamagRest, resultObj.maxWidth);
            else
                resultObj.width = Random.Range(resultObj.minWidth, Mathf.Min(ticDamagRest, resultObj.maxWidth));
        }
        else
        {
            // Each failure adds a new entry to used, which the filter then skips. The recursion
            // therefore ends after at most one try per entry, returning null once all are
            // exhausted.
            used.Add(resultObj);
            resultObj = GetSpownObj(ticDamagRest, chanceBoost, ticNum);
        }

        return resultObj;
    }
}
