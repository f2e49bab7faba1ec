/*
 * An asteroid tunnel. Each unpaused frame it measures the distance to the current ship and slowly
 * rolls the scaler at a random rate. Once the ship comes within a random open distance, it tweens
 * the two doors apart, once. Hits lower hp and credit the player on a kill; death spawns the die
 * effects and destroys the scaler.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Астероїдний тунель
/// </summary>
public class GameDamagerAsteroidTunel : GameDamager
{
    #region Fields
    /// <summary>
    /// Масштубування (менше  замість астероїда)
    /// </summary>
    public GameObject scaler;
    
    /// <summary>
    /// кордината корабля
    /// </summary>
    private Vector3 shipPos;
    /// <summary>
    /// Public only so it can be read; Update overwrites it every frame with the distance to the
    /// ship.
    /// </summary>
    public float dist;
    private float openDistance;
    private bool open;
    public GameObject doreUp;
    public GameObject doreDown;
    private float rotAng;

    #endregion

    #region private 
    private Transform me;
    #endregion
   

    private void Awake()
    {
        me = transform;
    }

    private void Start ()
    {
        // Each tunnel picks its own trigger distance, between 100 and 200 world units, and a roll
        // rate between -0.3 and 0.3 per second, which may turn either way.
        openDistance = Random.Range (100f, 200f);
        rotAng = Random.Range (-0.3f, 0.3f);
    }

    public override void Update ()
    {
        if (GameGlodal.Pause)
        {
            return;
        }

            if (Mapper.mapper == null)
                return;

            if (Mapper.mapper.curShip == null)
                return;


            shipPos = Mapper.mapper.curShip.transform.position;
            dist = Vector3.Distance(transform.position, shipPos);
            


                // The roll is scaled by deltaTime, so its speed does not depend on frame rate, and
                // it runs both before and after the doors open.
                scaler.transform.RotateAroundLocal(Vector3.forward, rotAng * Time.deltaTime);
      
            // The open flag makes the tweens start only once; no code shown closes the doors
            // again.
            if (dist <= openDistance && !open)
            {

                // The targets are local positions: the upper door moves to y 10 and the lower door
                // to y -8, each over 1 second with a bouncing ease.
                iTween.MoveTo(doreUp, iTween.Hash("position", new Vector3(0, 10, 0),
       "time", 1f,
        "easetype", iTween.EaseType.easeOutBounce,
        "islocal", true));



                iTween.MoveTo(doreDown, iTween.Hash("position", new Vector3(0, -8, 0),
        "time", 1f,
        "easetype", iTween.EaseType.easeOutBounce,
        "islocal", true));



                open = true;
            }
           


    }


    public override void OutDamage (GameDamager enemy, Vector3 pos)
    {
        enemy.InDamage (colisionDamag, this, pos);
    }

    public override void InDamage (float damag, GameDamager enemy, Vector3 pos)
    {
        //то ніхрена не робимо
        if (enemy.side == side)
            return;

        // base.InDamage goes first because it clamps the reported damage to the hp that remains
        // before the subtraction.
        base.InDamage (damag, enemy, pos);
        hp -= damag;

        if (hp <= 0)
        {
            if (enemy.side == ConflictSide.Player)
            {
                Player.triggerHandlerPublesher.DestroyObj(enemy, this);
                Mapper.mapper.player.PT += pt;
                Player.syncPublesher.Synced();
            }

            Die ();
        }
    }

    /// <summary>
    /// Знищення
    /// </summary>
    public override void Die ()
    {
        // OnDie is raised before the die effects are spawned at the tunnel's position.
        base.Die ();
       
        
            //минаємо всі об"єкти проходимо по їм
            IEnumerable<GameObject> blow = from emitungs in dieBlow where emitungs != null select emitungs;
            //і розсипаємо як фішки
            foreach (GameObject b in blow)
            {
                if (b==null)
                    continue;
                Instantiate (b, me.position, me.rotation);
            }

        Destroy (scaler);
    }

    /// <summary>
    /// знищення даят
    /// </summary>
    /// <param name="time"></param>
    /// <param name="enemy"></param>
    public override void Swamp (float time, GameDamager enemy)
    {
        //выключаем скорость, пока его удадет
        Scaler scal = scaler.GetComponent<Scaler>();
        if (scal != null)
        {
            scal.enable = false;
        }

        // The player's PT is paid right after base.Swamp starts the shrink, not when the shrink
        // ends.
        base.Swamp (time, enemy);
       //якщо йо герой
        if (enemy.side == ConflictSide.Player)
        {
            Player.triggerHandlerPublesher.DestroyObj(enemy, this);
            Mapper.mapper.player.PT += pt;
            Player.syncPublesher.Synced();
        }

    }

    protected override void AfterSwamp ()
    {
        // A squash ends by raising OnDie through GameDamager.Die only, so no die effects are
        // spawned on this path.
        base.Die ();
        
        Destroy (scaler);
    }
}
