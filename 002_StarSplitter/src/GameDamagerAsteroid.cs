/*
 * An asteroid damager that owns the turrets found under its scaler object. Ini collects them.
 * AiEnabled is passed on to each turret, and a squash is passed on to them too. Hits from other
 * sides lower hp; at zero the asteroid kills its turrets, crediting the player when the player
 * made the kill, then spawns die effects and loot and destroys the scaler. Update moves the scaler
 * to the asteroid each frame and puts the asteroid back at local zero. Ini must run before
 * AiEnabled, Die or Swamp can reach any turret.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Астероід
/// </summary>
[AddComponentMenu ("DorleVel/Damager/Asteroid")]
public class GameDamagerAsteroid : GameDamager,IIntellectual
{

    #region Fields

    /// <summary>
    /// Об"єкт який скалюєтся
    /// </summary>
    public GameObject scaler;
    /// <summary>
    /// Шанс випадіння аптечки
    /// </summary>
    public float lootChance;
    /// <summary>
    /// Значення аптечки
    /// </summary>
    [HideInInspector]
    public float lootWeight;
    /// <summary>
    /// Турелі ланки
    /// </summary>
    private GDATurel[] turrets;
    /// <summary>
    /// Атаковыний килийц
    /// </summary>
    private GameDamager attackingEnemy;
    /// <summary>
    /// Позиція напада
    /// </summary>
    private Vector3 enemyPos;

    #endregion

    #region private 
    private Transform me;
    private bool aiEnabled;
    #endregion


    private void Awake()
    {
        me = transform;
    }

    /// <summary>
    /// Only the value "Blast" plays a sound in Die; any other value is silent.
    /// </summary>
    public string soundOnDeath;


    /// <summary>
    /// Колекция стволов
    /// </summary>
    public System.Collections.Generic.IEnumerable<GDATurel>Turrets
    {
        get
        {

            // Stays null until Ini runs with a scaler set, so callers may receive null.
            return  turrets;
        }
    }

    /// <summary>
    /// Ініціалізація
    /// </summary>
    public override void Ini ()
    {
        base.Ini ();
        //находим турельку
        if (scaler!=null)
           turrets = scaler.GetComponentsInChildren<GDATurel> ();
    }

    public override void OutDamage(GameDamager enemy, Vector3 pos)
    {
        // No side check happens here; the receiving damager's InDamage decides whether a same-side
        // hit counts.
        enemy.InDamage(colisionDamag, this, pos);
    }


    public override void Update ()
    {
        base.Update ();
        
       
        // The scaler is copied to the asteroid's current world position, then the asteroid is
        // returned to its parent's local origin.
        scaler.transform.position =me.position;
        me.localPosition = Vector3.zero;


    }

    public override void InDamage (float damag, GameDamager enemy, Vector3 pos)
    {
        
        //то ніхрена не робимо
        if (enemy.side == side || dead)
            return;

        // base.InDamage runs before the subtraction because it clamps the reported damage to the
        // hp still left. For example, hp 5 hit for 8 reports 5.
        base.InDamage (damag, enemy, pos);
        hp -= damag;

        if (hp <= 0)
        {
            if (enemy.side == ConflictSide.Player)
            {
                Player.triggerHandlerPublesher.DestroyObj(enemy, this);
                
                Mapper.mapper.player.PT += pt;
                Player.syncPublesher.Synced();
                // The attacker and contact point are kept only when the player made the kill, so
                // that Die can pass the kill on to the turrets.
                attackingEnemy = enemy;
                enemyPos = pos;
            }

            // dead is set before Die, so hits that arrive during the death path return early.
            dead = true;
            Die ();
        }
    }


    /// <summary>
    /// poss
    /// </summary>
    protected void SpawnLoot ()
    {
        //потрібно чи шось відкинули
        if (lootChance!= 0 && Mapper.mapper != null && Mapper.mapper.lootSystem != null)
            Mapper.mapper.lootSystem.Looting (lootChance, lootWeight, me.position);
    }

    protected void SpawnBlow ()
    {
        //миі дохнемо
        IEnumerable<GameObject> blow = from emitungs in dieBlow where emitungs != null select emitungs;
        //переводим дохлятину
        foreach (GameObject b in blow)
        {
            if (b == null)
                continue;
            Instantiate (b, me.position, me.rotation);                 
        }
    }


    public override void Die ()
    {

        //якшо роздавлений то називай перебирання хому 
        if (SoundKeeper.soundKeeper != null &&
        soundOnDeath != string.Empty &&
        soundOnDeath == "Blast")
        {
            // The integer Range excludes its upper bound, so rnd is 1, 2 or 3, one case for each
            // blast sound.
            int rnd = Random.Range(1, 4);
            switch (rnd)
            {
                case 1:
                   // The sound is attached to the parent transform, so the asteroid must have a
                   // parent when it dies this way.
                   SoundKeeper.soundKeeper.PlaySound("Flight_BlastBirth1", transform.parent.transform, 1f);
                    break;
                case 2:
                    SoundKeeper.soundKeeper.PlaySound("Flight_BlastBirth2", transform.parent.transform, 1f);
                    break;
                case 3:
                    SoundKeeper.soundKeeper.PlaySound("Flight_BlastBirth3", transform.parent.transform, 1f);
                    break;

            }
        }

                   
        if (turrets != null)
        {
            foreach (GDATurel t in turrets)
            {
                // Destroyed turrets are skipped. With a player kill, each turret takes damage
                // equal to its own hp, so its InDamage kills it and pays the player. Otherwise the
                // turret simply dies, with no credit given.
                if (t == null)
                    continue;

                //стволы, однинець, во имя атаковынного килийца!
                if (attackingEnemy)
                    t.InDamage(t.hp, attackingEnemy, enemyPos);
                else
                    t.Die();

                //теперь стволи откынилыись
            }
        }

      
        

        // OnDie is raised before the die effects, the loot and the scaler removal.
        base.Die ();

        SpawnBlow ();
        SpawnLoot ();
        Destroy (scaler);
    }




    public override void Swamp (float time, GameDamager enemy)
    {
        //если зоомбі невытравити, 
        Scaler scal = scaler.GetComponent<Scaler> ();
        if (scal != null)
        {
            // The Scaler component is switched off so it does not fight the shrink that base.Swamp
            // starts.
            scal.enable = false;
        }

        //і стволи  йго убіть
        if (turrets != null)
        {
            foreach (GDATurel t in turrets)
            {
                if (t != null)
                {
                    // Each turret's own Swamp marks it dead and pays the player's PT when the
                    // player does the squashing.
                    t.Swamp (time, enemy);
                }
            }
        }

        base.Swamp (time, enemy);
    }


    protected override void AfterSwamp ()
    {
        // Only GameDamager.Die runs here, to raise OnDie. The turrets were already squashed in
        // Swamp, and no die effects are spawned on this path.
        base.Die ();
        SpawnLoot ();
        Destroy (scaler);
    }



    /// <summary>
    /// Поведения AI включено 
    /// </summary>
    public bool AiEnabled
    {
        get
        {

            return  aiEnabled;
        }
        set
        {
            aiEnabled = value;
            // Before Ini, turrets is null and the flag only changes locally.
            if (turrets != null)
            {
                foreach (GDATurel t in turrets)
                {

                    if (t != null)
                    {
                      t.AiEnabled=value;
                    }
                }
            }
        }
    }

}
