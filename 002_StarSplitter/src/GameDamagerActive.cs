using UnityEngine;
using System.Collections.Generic;
using System.Linq;

 /// <summary>
/// Базовий клас для активних розчетів дамагу
/// </summary>
public class GameDamagerActive:GameDamager
{
    /// <summary>
    /// Ціль. якшо активатор буде наводитись на точні кординати, будуть введені тут
    /// </summary>
    [HideInInspector]
    public Vector3 targetVector;
    /// <summary>
    /// або якшо котромусь обьєкту потрібно буде моріти 
    /// </summary>
    [HideInInspector]
    public Transform targetTransform;
    /// <summary>
    /// флаг, за допомогою яого можна  задіяти рух об"єкту
    /// </summary>
    public bool moveActive = false;
    /// <summary>
    /// швидкість руху
    /// </summary>
    public float speedMove;
    /// <summary>
    /// Гучность звуків
    /// </summary>
    public float soundValume = 0.7f;
    /// <summary>
    /// Volue On?
    /// </summary>
    public bool iScream;
    /// <summary>
    /// звук смерти
    /// </summary>
    public string soundOnDeath;
    /// <summary>
    /// звук столкновения
    /// </summary>
    public string soundOnCollision;
    /// <summary>
    /// звук появления
    /// </summary>
    public string soundOnBirth;
    /// <summary>
    /// звук зарибания  (скрипт    SoundKeeper)
    /// </summary>
    public string soundOnSight;
    /// <summary>
    /// об"єкт фізики 
    /// </summary>
    
    public GameObject root;

    private Transform me;
    private GameObject boom;

    /// <summary>
    /// When set, Die keeps root for 0.5 s before destroying it.
    /// </summary>
    public bool _laser = false;
   

    private void Awake()
    {
        me = transform;
    }

    public override void Ini ()
    {
        base.Ini ();
        //проигрывание звука рождения
        if (soundOnBirth != string.Empty)
        {
            SoundKeeper.soundKeeper.PlaySound (soundOnBirth, me, soundValume);
        }
    }

    /// <summary>
    /// віідчуття ударов з інших объектіхв
    /// </summary>
    /// <param name="enemy"></param>
    public override void OutDamage (GameDamager enemy,Vector3 pos)
    {
        //якшо враг, тогда
        if (enemy.side != side)
        {
            // Only this side's collision damage goes out here; the other object deals its own from
            // its own collision callback.
            enemy.InDamage (colisionDamag, this,pos);

            //посилення ефекта
            IEnumerable<GameObject> blow = from emitungs in colisionBlow where emitungs != null select emitungs;
            //перепад створенная
            foreach (GameObject b in blow)
            {
                if (b == null)
                    continue;


                 Instantiate (b, pos, Quaternion.identity);
            }


           if(soundOnCollision!=string.Empty)
           SoundKeeper.soundKeeper.PlaySound (soundOnCollision, enemy.transform, 1f);
        }
    }

    /// <summary>
    /// отчуття ударів з інших джерел .
    /// </summary>
    /// <param name="damag"></param>
    public override void InDamage (float damag, GameDamager enemy, Vector3 pos)
    {
        //(*) если цели нема, бол сбил в воздухе и мы попались, выходим
        if (enemy == null || enemy.side == side)
            return;

        // Stops a second hit in the same frame from awarding PT and calling Die again.
        if (dead)
            return;

        // Base reports damage before hp drops, so the clamp uses the hp before the hit.
        base.InDamage (damag, enemy, pos);
        //зменшення hp
        hp -= damag;
        

        if (hp <= 0)
        {
            if (enemy.side == ConflictSide.Player)
            {
                // PT is only added for kills made by the player side.
                Mapper.mapper.player.PT += pt;
                Player.triggerHandlerPublesher.DestroyObj(enemy, this);
                Player.syncPublesher.Synced();


            }
            // Set before Die so anything re-entering InDamage during Die exits early.
            dead = true;
            Die ();
        }
     
      
    }

    /// <summary>
    /// базове поведение для апдейту
    /// </summary>
    public override void Update ()
    {
        // No Move while paused, so AI timers and aim freeze with the game.
        if (GameGlodal.Pause)
        {
            return;
        }
        //двіжения на холдинг
        if (moveActive)
        {
            Move ();
        }
    }


    /// <summary>
    /// базовий метод знищення об"єкта
    /// </summary>
    public override void Die ()
    {
        base.Die ();


       
        
            IEnumerable<GameObject> blow = from emitungs in dieBlow where emitungs != null select emitungs;
            foreach (GameObject b in blow)
            {
                // boom keeps the last blast made; the death sound plays on it.
                boom=Instantiate (b, me.position, me.rotation) as GameObject;
                
            }

            //звук роздиління
            if (soundOnDeath == "Blast")
            {
                // Upper bound is exclusive, so rnd is 1, 2 or 3.
                int rnd = Random.Range(1, 4);
                switch (rnd)
                {
                    case 1:
                        if (boom != null)
                            SoundKeeper.soundKeeper.PlaySound("Flight_BlastBirth1", boom.transform, 1f);
                        break;
                    case 2:
                        if (boom != null)
                            SoundKeeper.soundKeeper.PlaySound("Flight_BlastBirth2", boom.transform, 1f);
                        break;
                    case 3:
                        if (boom != null)
                            SoundKeeper.soundKeeper.PlaySound("Flight_BlastBirth3", boom.transform, 1f);
                        break;

                }
            }
      


        if (!_laser)
        {
            
            Destroy(root);


        }
        else
        {
            Invoke("Destro", 0.5f);  

        }
    }

    void Destro()
    {
        Destroy(root);
    }

    public override void Swamp (float time, GameDamager enemy)
    {
        // A squash is a death: it is paid once, and no later hit or squash pays again.
        if (dead)
            return;
        dead = true;
        //буває такий компонент, цей компонент бере volume на себе
        Scaler scaler = root.GetComponent<Scaler> ();
        if (scaler != null)
        {
            // Scaler is switched off so it does not fight the shrink.
            scaler.enable = false;
        }

        base.Swamp (time, enemy);


        //нак раз устал, якшо роздавів він
        if (enemy.side == ConflictSide.Player)
        {
            Mapper.mapper.player.PT += pt;
            Player.triggerHandlerPublesher.DestroyObj(enemy, this);
            Player.syncPublesher.Synced();
        }

    }

    protected override void AfterSwamp ()
    {
        base.AfterSwamp ();
        // root is removed only after the shrink, so the object stays visible while it shrinks.
        Destroy (root);
    }

    /// <summary>
    /// базове поведение для дігання полету
    /// </summary>
    public virtual void Move ()
    {
        

    }





}
