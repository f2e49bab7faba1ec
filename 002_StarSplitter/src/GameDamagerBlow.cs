/*
 * An explosion damager. Ini starts a 0-to-1 iTween over time seconds that calls Scale on each step
 * and Die when it completes. Scale grows root from unit size to radius times ticUnit while fading
 * the collision damage from damag to zero. Anything it touches gets the current damage and an
 * impulse away from the blast centre.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Базовий клас для взриву  дамагу
/// </summary>
public class GameDamagerBlow : GameDamager
{
    #region Fields 
    public GameObject root;
    public Transform me;
    public float radius = 1f;
    public float damag = 1f;
    public float time = 1f;
    public float force = 1f;

    #endregion

    #region Properties
    public Player.EquipmentItem WeaponItem { get; set; }
    #endregion


    private void Awake()
    {
        // This overwrites any me assigned in the inspector.
        me = transform;
    }

    public override void Ini ()
    {
        //tween для визначення величини
        iTween.ValueTo(gameObject, iTween.Hash(
                                     "from", 0f,
                                     "to", 1f,
                                     "time", time,
                                     "onupdate", "Scale",
                                     "oncomplete", "Die"));
        
        //ленш чоббить какойнь
        if (particleSystem != null)
        {
            // The particles are made to cover the blast radius within the tween's time. For
            // example, radius 2, ticUnit 10 and time 0.5 give a speed of 40. Lifetime is scaled by
            // time as well.
            particleSystem.startSpeed = Tic.ticUnit * radius / time;
            particleSystem.startLifetime = particleSystem.startLifetime * time;
            particleSystem.Play (true);
        }
    }

    public override void OutDamage (GameDamager enemy, Vector3 pos)
    {
        if (enemy == null)
            return;

        // (*) если удар пошел по своим, обхдим  его 
        if (enemy.side == ConflictSide.Player && side == ConflictSide.Player)
            return;


        // Only player-on-player hits are skipped, so non-player blasts can hit their own side.
        enemy.InDamage (colisionDamag, this, pos);

        //если цель двигается, толкаем его
        if (enemy.rigidbody != null)
            enemy.rigidbody.AddForce (Vector3.ClampMagnitude (pos - me.position, 1) * force, ForceMode.Impulse);

    }


    //цей метод регулює регулюючи величину взриву при кожному кадрі
    public void Scale (float f)
    {
        if (root != null)
            root.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.one * radius * Tic.ticUnit, f);

        // Damage falls linearly as the blast grows: damag 10 at f 0.25 gives 7.5, and at
        // completion it gives 0.
        colisionDamag = Mathf.Lerp (damag, 0, f);



    }

    public override void Die ()
    { 
        

        base.Die ();
        // root is destroyed after OnDie has been raised.
        Destroy (root);       
    }





}
