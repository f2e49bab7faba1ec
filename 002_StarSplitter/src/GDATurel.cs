using UnityEngine;
using System.Collections.Generic;
using StarSplitter;


/// <summary>
/// Активній турель
/// </summary>
public class GDATurel : GameDamagerActive,IIntellectual
{
    #region Fields
    /// <summary>
    /// Відстань до корабля при якій турель AI поведіниме себе як "бдить" 
    /// </summary>
    public float seeDistanse;
    /// <summary>
    /// Відстань до корабля при якій турель AI поведіниме себе як "атакує"
    /// </summary>
    public float attackDistanse;
    /// <summary>
    /// Стволи турелі
    /// </summary>
    public List<Shuter>shuters;
    /// <summary>
    /// Мінустім між пострілами одного снапду, в секундах
    /// </summary>
    public float countDown;
    /// <summary>
    /// Ймовірність попадання у корабля
    /// </summary>
    public float chansToHit;
    /// <summary>
    /// Точність стрільби, де 100 -- найточніше
    /// </summary>
    public float accuracy;
    
    /// <summary>
    /// Ймовірність пропажі аптечки
    /// </summary>
    public float lootChance;
    /// <summary>
    /// Послідовність у пропаж аптечки
    /// </summary>
    public float lootWeight;
    
    /// <summary>
    /// Ствол
    /// </summary>
    public GameObject turel;
    #endregion

    #region private

    /// <summary>
    /// Ship position, refreshed each Move only while Mapper.mapper and curShip exist; the aiming
    /// methods reuse the last value when the ship is gone.
    /// </summary>
    private Vector3 shipPos;// кордината корабля
    private float timer;// таймер для затримки настрілу
    public float bodyRotateTarget;
    private float velRotBody;// швидкість обертання корпусу
    private Vector3 velRotHip1;// швидкість обертання Ствола
    private Vector3 velRotHip2;// швидкість обертання кочерги
    private Vector3 idleHipAng;// кути кочерги
    private Vector3 iniAngle;
    private float curBodyRot;
    #endregion

    #region Props
    private float AngleToTarget
    {
        get
        {
            // Angle in degrees, 0 to 180, between the barrel's up axis and the ship; the
            // behaviours treat under 90 as the ship being in front.
            return Vector3.Angle (turel.transform.up, shipPos - turel.transform.position) ;
        }
    }

    private bool Visible
    {
        get
        {
            // Firing is gated on the barrel being rendered by some camera, so an off-screen turret
            // never shoots.
            return turel != null &&
                turel.renderer != null &&
                turel.renderer.isVisible;
        }
    }



    #endregion

    #region from IIntellectual
    private bool aiEnabled;

    public bool AiEnabled
    {
        get
        {
            return aiEnabled;
        }
        set
        {
            aiEnabled=value;
            // Turning AI on or off also starts or stops Move through the base Update.
            moveActive = aiEnabled;
        }
    }
    #endregion

    private void Start ()
    {
        // Re-arms the one-time sight sound that OnSeeMove plays and then clears.
        iScream = true;
        
        if (turel == null)
            return;

        // The rotate clip is sampled by hand in Rotate, so its weight is fixed at full here.
        if (turel.animation != null)
            turel.animation ["rotate"].weight = 1;
        idleHipAng = transform.localEulerAngles;
        // Base barrel angles; Rotate adds the body yaw on top of these each frame.
        iniAngle = turel.transform.localEulerAngles;        
        curBodyRot = turel.transform.localEulerAngles.y;
        
    }

    public override void Ini ()
    {
        // Backdating the timer by countDown makes the first Shuting call fire at once.
        timer =GameGlodal.GameTime-countDown;
        //first shut
        AiEnabled=true;
    }

    /// <summary>
    /// Поведінка оснвного об"єкта
    /// </summary>
    public override void Move ()
    {
        // Rotate runs before the ship checks so the body keeps easing toward its last target even
        // with no ship.
        Rotate ();

        if (Mapper.mapper == null)
            return;

        if (Mapper.mapper.curShip == null)
            return;

        //перевіряємо положення корабля

        shipPos = Mapper.mapper.curShip.transform.position; // кордінати корабля

        // Ranges are in tic units, so attackDistanse 5 with a tic unit of 2 means a world distance
        // of 10.
        float distance = Vector3.Distance (transform.position, shipPos); // відстань до корабля

        //ціль у полі атаки
        if (distance <= attackDistanse * Tic.ticUnit && IsShipVisible)
        {
            // The attack range is tested first; with attackDistanse below seeDistanse the see
            // branch only covers the ring between them.
            OnAtackMove ();
            return;
        }


        //ціль у зоні видимості
        if (distance <= seeDistanse * Tic.ticUnit && IsShipVisible)
        {
            OnSeeMove ();
            return;
        }


        //ціли нема, стоїмо
        OnStartMove ();


    }

    /// <summary>
    /// Корабль видно у радар?
    /// </summary>
    private bool IsShipVisible
    {
        get
        {
            Player player = Mapper.mapper.player;
            // Any active Stealth droid in the player's hangar hides the ship from every turret.
            foreach (var droid in player.angar.inventory.droids)
            {
                if (droid == null)
                    continue;
                if (!droid.gameActive)
                    continue;
                if (droid.droidType!=DroidType.Stealth)
                    continue;

                //невидимість активна
                return false;

            }
            //невидимости нема
            return true;
        }
    }

    /// <summary>
    /// Посведінка стоїмо
    /// </summary>
    public virtual void OnStartMove ()
    {
        //згорнути гільзи
        IdleSand ();

    }

    /// <summary>
    /// Поведінка "бдить"
    /// </summary>
    public virtual void OnSeeMove ()
    {
        //кут виміру більше 90 хом установить ціль
        if (AngleToTarget < 90)
        {

            // iScream is only set back to true in Start, so the sight sound plays once per turret.
            if (iScream)
            {
                SoundKeeper.soundKeeper.PlaySoundOnSight(soundOnSight, transform, 1);
                iScream = false;
            }        
            //стежим за корпусом
            FolowBody ();

            //пальці пройдись
            IdleHip ();

        }      
        else
        {
           
            IdleSand ();
        }



    }

    /// <summary>
    /// Поведінка "Атакує"
    /// </summary>
    public virtual void OnAtackMove ()
    {
        //кут виміру менше 90 хом обрали ціль
        if (AngleToTarget < 90)
        {
            //стежимо за корпусом
            FolowBody ();

            //стежимо за кочергою
            FolowHip ();

            //відкриваємо вогонь
            if (Visible)
                Shuting ();

            return;
        }


                
        IdleSand ();

        IdleHip ();
    }

    /// <summary>
    /// Поворот стволів у дефолт
    /// </summary>
    public void IdleSand ()
    {
        // Unsnapped yaw toward the ship relative to root, not turned by 180 as FolowBody does.
        Quaternion quaternionHip = Quaternion.LookRotation (shipPos - turel.transform.position) ;
        Vector3 eulerAnglesHip = quaternionHip.eulerAngles-root.transform.eulerAngles;
        bodyRotateTarget = eulerAnglesHip.y;
    }

    /// <summary>
    /// Прицілюємось корпусом, приурочуємось на 30
    /// </summary>
    public void FolowBody ()
    {

        Quaternion quaternionHip = Quaternion.LookRotation (shipPos - turel.transform.position) ;
        Vector3 eulerAnglesHip = quaternionHip.eulerAngles-root.transform.eulerAngles;
        // Snaps to 30 degree steps and turns by 180, so a raw yaw of 100 becomes
        // round(3.33)*30-180 = -90.
        bodyRotateTarget =Mathf.Round( eulerAnglesHip.y/30)*30 - 180;
    }

    /// <summary>
    /// Чуть відвести
    /// </summary>
    public void IdleHip ()
    {
        // Eases the hip back to its Start angles over about 0.3 s, each axis the short way across
        // 0/360; velRotHip2 holds the damping state between frames.
        float x = Mathf.SmoothDampAngle (transform.localEulerAngles.x, idleHipAng.x, ref velRotHip2.x, 0.3f);
        float y = Mathf.SmoothDampAngle (transform.localEulerAngles.y, idleHipAng.y, ref velRotHip2.y, 0.3f);
        float z = Mathf.SmoothDampAngle (transform.localEulerAngles.z, idleHipAng.z, ref velRotHip2.z, 0.3f);
        transform.localEulerAngles = new Vector3(x,y,z);
    }

    /// <summary>
    /// Прицілюємось кочергою
    /// </summary>
    public void FolowHip ()
    {
        // Uses root's up so the aim stays level with the carrier as it turns.
        Quaternion targetRot = Quaternion.LookRotation (shipPos - turel.transform.position, root.transform.up);
        // Each axis is damped on its own with SmoothDampAngle, which takes the short way across
        // 0/360.
        float x = Mathf.SmoothDampAngle (transform.eulerAngles.x, targetRot.eulerAngles.x, ref velRotHip1.x, 0.5f);
        float y = Mathf.SmoothDampAngle (transform.eulerAngles.y, targetRot.eulerAngles.y, ref velRotHip1.y, 0.5f);
        float z = Mathf.SmoothDampAngle (transform.eulerAngles.z, targetRot.eulerAngles.z, ref velRotHip1.z, 0.5f);
        transform.eulerAngles = new Vector3(x,y,z);
    }
     

    /// <summary>
    /// прицілюємося корпуссом
    /// </summary>
    public void Rotate ()
    {
        if (turel == null)
            return;

        //ширин обертання корпусу
       
        curBodyRot =Mathf.SmoothDampAngle (curBodyRot, bodyRotateTarget, ref velRotBody, 0.5f);


        // Only yaw is driven; pitch and roll come from iniAngle.
        turel.transform.localEulerAngles = new Vector3(0,curBodyRot,0)+iniAngle;

        //анімація обертання корпускул

        if (turel.animation != null)
        {
            // Maps yaw to clip time at 48 degrees per second of clip, so -96 degrees gives time 2.
            turel.animation ["rotate"].time = -curBodyRot / 48;
            turel.animation ["rotate"].enabled = true;
            // Enable, Sample, disable poses the model at that time without the clip playing on.
            turel.animation.Sample ();
            turel.animation ["rotate"].enabled = false;

        }

    }
 
    /// <summary>
    /// Настріл раз на countDown сикунда
    /// </summary>
    public virtual void Shuting ()
    {
        //Затримка для настрілу
        if (GameGlodal.GameTime >= timer + countDown)
        {
            // Resetting to the current time instead of adding countDown means a late frame pushes
            // later shots back too.
            timer = GameGlodal.GameTime; 
            Shut ();
        }

    }

    /// <summary>
    /// Настріл
    /// </summary>
    public virtual void Shut ()
    {
        
        // One roll per volley, so every barrel in it hits or every barrel misses together.
        float hitRoll = Random.Range (0f, 100f);
        //перебираємо всі стволи
        foreach (var shooter in shuters)
        {
            //створення снаряда
            GameObject missle = Instantiate (shooter.misslePrefab, shooter.weaponIniter.position, Quaternion.identity) as GameObject;
            if (missle == null)
                continue;

            GDAMissle missleComponent = missle.GetComponent<GDAMissle> ();
            //обробка снаряда
            if (missleComponent != null)
            {
                //Якшо попадем по кораблю то йо произрохує туди
                if (hitRoll <= chansToHit)
                {
                    // A hit homes on the ship's transform; a miss aims at a fixed point.
                    missleComponent.targetTransform = Mapper.mapper.curShip.transform;
                }
                else //якшо мімо
                {
                    float maxDev = Vector3.Distance (shooter.weaponIniter.position, shipPos);
                    // Scatter goes from the full barrel-to-ship distance at accuracy 0 down to
                    // none at 100; at 20 m and accuracy 75 each axis varies by up to ±5.
                    float dev = Mathf.Lerp (maxDev, 0, accuracy / 100);
                    float x = Random.Range (-dev, dev);
                    float y = Random.Range (-dev, dev);
                    float z = Random.Range (-dev, dev);

                    missleComponent.targetVector = new Vector3 (x, y, z) + shipPos; 
                }

                //инициализация

                missleComponent.emiter = shooter.weaponIniter;
                missleComponent.Ini ();

            }
            else //інакше сніщтожити
            {
                // A prefab without GDAMissle gets removed rather than left as a projectile that
                // does nothing.
                Destroy (missle);
            }



        } //foreach (var shooter in shuters)//перебираємо всі стволи
           

    }
 
  

    /// <summary>
    /// Знищеня турелькі
    /// </summary>
    public override void Die ()
    {
        //потрібно чи шось відкинули
        if (lootChance != 0 && Mapper.mapper != null && Mapper.mapper.lootSystem != null)
            Mapper.mapper.lootSystem.Looting (lootChance, lootWeight, transform.position);


        // Loot is spawned before base Die destroys root.
        base.Die ();
        
    }


    /// <summary>
    /// Стволи
    /// </summary>
    [System.Serializable]
    public class Shuter
    {
        
        public Transform weaponIniter;
        public GameObject misslePrefab;
    }




   
     
 


 

    private void OnDrawGizmos ()
    {

        if (turel != null)
        {
          
        

        }



    }
}
