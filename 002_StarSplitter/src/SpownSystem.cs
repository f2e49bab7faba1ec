/*
 * Spawns objects ahead of the flyer each time its z position enters a new tic, and shows the
 * distance flown in km. Update detects the tic change and turns the time spent on the previous tic
 * into timeMultiplier. GenerateTic then spends a difficulty budget from TicDif on objects from bd.
 * Each object is placed within its offsets and pulled a random fraction of the way toward the
 * ship. Its WidthCompensator gets the object's width limits and the tic's z span, and its
 * GameDamager children are registered with TargetCursor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SpownSystem : MonoBehaviour
{
    int curentTic = 0;
    public Transform flayer;
    public exSpriteFont km;
    public ShipCamerControll controll;
    private float startTicTime = 0;
    public SpownObjectsBD bd;
    /// <summary>
    /// Scales difficulty by how long the last tic took. It stays 1 until a tic change happens while
    /// startTicTime is already set.
    /// </summary>
    private float timeMultiplier = 1f;

    public Vector3 Dificult
    {
        get
        {
            return Mapper.mapper.Dificult;
        }
    }
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (km != null)
        km.text = "km: " + Tic.KMFromUnit(flayer.position.z).ToString("0");
    }
    // Update is called once per frame
    void Update()
    {
        if (curentTic != Tic.TicFromUnit(flayer.position.z))
        {
            curentTic = Tic.TicFromUnit(flayer.position.z);
            if (startTicTime > 0)
            {
                // Example: a tic flown in 6 s gives 1, 3 s gives about 0.59 and 12 s about 3.33.
                // The lowest possible value is 0.5, at zero time.
                timeMultiplier = (GameGlodal.GameTime - startTicTime) / 6f;
                timeMultiplier = 0.5f * Mathf.Pow(timeMultiplier, 2.5f) + 0.5f;
            }
            startTicTime = GameGlodal.GameTime;
            GenerateTic(curentTic);
        }
    }

    public float TicDif(int tic)
    {
        // Power curve from Mapper's difficulty vector, with timeMultiplier blended in from no
        // effect at tic 5 to full effect at tic 10. Example: tic 7 with a multiplier of 3.33 gives
        // a factor of 1 + 0.4 × 2.33 ≈ 1.93.
        return (Dificult.x * Mathf.Pow(tic, Dificult.y) + Dificult.z) * Mathf.Lerp(1f, timeMultiplier, Mathf.Clamp01((tic - 5) / 5f));
    }

    int GetNumberSpowns(int tic)
    {
        return 20;
    }

    void GenerateTic(int tic)
    {
        // Without a controller and ship there is no position to aim at, so this tic is skipped
        // rather than queued.
        if (controll == null)
        {
            return;
        }
        if (controll.ship == null)
        {
            return;
        }
        
        List<SpownObjectsBD.SpownObject> objs = new List<SpownObjectsBD.SpownObject>();

        float availableDificult = TicDif(tic);
        bd.tic = true;
        int numberSpowns = GetNumberSpowns(tic);
        for(int count = 0; count < numberSpowns; count++)
        {
            // The boost rises from 1/20 to 20/20 over the picks, and the loop stops at the first
            // null.
            float chanceBoost = (count + 1f) / numberSpowns;

            SpownObjectsBD.SpownObject spownObj = bd.GetSpownObj(availableDificult, chanceBoost, tic);
            if (spownObj == null)
            break;
            objs.Add(spownObj);
            availableDificult -= spownObj.width;
        }
        foreach (SpownObjectsBD.SpownObject entry in objs)
        {
            Vector3 position = new Vector3(UnityEngine.Random.Range(-entry.xOffset, entry.xOffset), UnityEngine.Random.Range(-entry.yOffset, entry.yOffset), flayer.position.z + entry.zOffset + UnityEngine.Random.Range(0f, Tic.ticUnit));
            float dificultsOfShip = UnityEngine.Random.Range(0, 1f);
            // A dificultsOfShip of 0 keeps the random offset position; 1 puts the object on the
            // ship's x and y.
            position.x = Mathf.Lerp(position.x, controll.ship.transform.position.x, dificultsOfShip);
            position.y = Mathf.Lerp(position.y, controll.ship.transform.position.y, dificultsOfShip);
            GameObject objSpown = Instantiate(entry.prefab, position, Quaternion.identity) as GameObject;
            if (objSpown != null)
            {
                WidthCompensator compensator = objSpown.GetComponent<WidthCompensator>();
                if (compensator != null)
                {
                    compensator.width = entry.width;
                    compensator.minWidth = entry.minWidth;
                    compensator.maxWidth = entry.maxWidth;
                    // The compensator covers one tic length, starting at the object's z offset
                    // ahead of the flyer.
                    compensator.startTicZ = flayer.position.z + entry.zOffset;
                    compensator.endTicZ = flayer.position.z + entry.zOffset + Tic.ticUnit;
                    compensator.Ini();
                }
                GameDamager[] damagers = objSpown.GetComponentsInChildren<GameDamager>();
                foreach (GameDamager d in damagers)
                {
                    TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(d));
                }
            }
        }
    }
}
