using UnityEngine;
using System.Collections.Generic;

public class GameDamager : MonoBehaviour
{
    #region Declarations

    /// <summary>
    /// Хто
    /// </summary>
    public enum ConflictSide
    {
        /// <summary>
        /// Non is the default, 0; InDamage overrides compare sides, so two objects on the same side
        /// never hurt each other.
        /// </summary>
        Non=0,
        Envarement,
        Player,
        Enemy,
        Undead


    };

    /// <summary>
    /// Що
    /// </summary>
    public enum ConflictObject
    {
        Non=0,
        Obj,
        Missle,
        Loot


    };

    #endregion

    #region Fields

    /// <summary>
    /// сторона
    /// </summary>
    public ConflictSide side;
    /// <summary>
    /// об"єкт 
    /// </summary>
    public ConflictObject cObj;

    /// <summary>
    /// об"єкти, що з'являються при зіткненні
    /// </summary>

    public List<GameObject> colisionBlow;
    /// <summary>
    /// побочні об"єкти смерті
    /// </summary>
    public List<GameObject> dieBlow;
    /// <summary>
    /// удар при зіткненні
    /// </summary>
    public float colisionDamag;
    /// <summary>
    /// поточний рівень життя
    /// </summary>
    public float hp;
    /// <summary>
    /// був заіснений?
    /// </summary>
    [HideInInspector]
    public bool dead;
    /// <summary>
    /// PT за знищення
    /// </summary>
    public int pt;
    /// <summary>
    /// Розтоптана?
    /// </summary>
    protected bool isSwamped;


    #endregion
   

    #region Events

    /// <summary>
    /// сдох
    /// </summary>
    public event System.Action<GameDamager> OnDie;
    #endregion

    #region unity component
    /// <summary>
    /// метод уніті,  щколкновения веще коледер
    /// базуючись на присувні компонента GameDamager
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter (Collider collision)
    {
        //беремо колайдер і скидаєм його на GameDamager
        GameDamager enemyDamager = collision.gameObject.GetComponent<GameDamager> ();

        // Only objects carrying a GameDamager trade damage; anything else is ignored.
        if (enemyDamager != null)
        {
            //скаон їм дамаг
            OutDamage (enemyDamager, collision.ClosestPointOnBounds(transform.position));


        }
    }


    /// <summary>
    /// юніті метод для колісіонів
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter (Collision collision)
    {

       

        //дістаєм game damager
        GameDamager enemyDamager = collision.gameObject.GetComponent<GameDamager> ();

        if (enemyDamager != null)
        {
            // The first contact point is used as the hit position.
            OutDamage (enemyDamager, collision.contacts [0].point);
        }

    

    }

    #endregion

    #region methods 



    protected void RaiseDieEvent (GameDamager sender)
    {
        // The null check keeps Die from failing when there are no subscribers.
        if (OnDie != null)
        {
            OnDie.Invoke (sender);
        }


    }

    /// <summary>
    /// Метод який викликаєтця апдателом, можна збудувати об"єкт здорового глузду
    /// </summary>
    public virtual void Update ()
    {

    }

    /// <summary>
    /// ініціалізує об"єкт
    /// </summary>
    public virtual void Ini ()
    { }

    /// <summary>
    /// Вхідний удар
    /// </summary>
    /// <param name="damag"></param>
    /// <param name="enemy"></param>
    /// <param name="pos">вектор удару</param>
    public virtual void InDamage (float damag, GameDamager enemy, Vector3 pos)
    {
        // Player hits are reported with damage clamped to the hp left, so overkill is not counted;
        // missiles are left out.
        if (enemy.side == ConflictSide.Player && cObj != ConflictObject.Missle)
        {
            // Sent before subclasses subtract hp, so hp here is the value before the hit.
            Player.triggerHandlerPublesher.SetDamag(enemy, this, Mathf.Clamp(damag, 0, hp));

        }
    }

    /// <summary>
    /// Вихідний сдар
    /// </summary>
    /// <param name="enemy"></param>
    public virtual void OutDamage (GameDamager enemy, Vector3 pos)
    { }



    /// <summary>
    /// Знищення обьєкта
    /// </summary>
    public virtual void Die ()
    {
        RaiseDieEvent (this);
    }

    /// <summary>
    /// "роздавление об"єкта"
    /// </summary>
    public virtual void Swamp (float time, GameDamager enemy)
    {
      
        //если на об"єкті занаходитьця скрипт "Scalerobject" або ми це зароблем то обьєкт є роздавлений
        if (GetComponent<ScaleObject> () != null)
            return;
        
        // Stops a second squash from starting another shrink or reporting again.
        if (isSwamped)
            return;


        // Set before the scaler starts so anything re-entering during setup exits early.
        isSwamped = true;
        //добавляємо скрипт, якши його нема 
        ScaleObject scaleObject = gameObject.AddComponent<ScaleObject> ();

        //поки роздавлюєтця , на йго нельзя натошать
        if (collider != null)
            collider.enabled = false;

        //сценарій зменшення
        if (scaleObject != null)
            scaleObject.StartScale (gameObject, time, Vector3.one * 0.005f, 0.01f, AfterSwamp);

        //если тот кто роздавлює играч , а об"єкт  не прелька то нарахувати PT і знищити об"єкт  
        if (enemy.side == ConflictSide.Player && cObj != ConflictObject.Missle)
        {
            // A squash reports the full hp left as damage dealt by the player.
            Player.triggerHandlerPublesher.SetDamag(enemy, this, hp);
        }

    }

  /// <summary>
  /// Called by ScaleObject when the shrink finishes; raises OnDie but destroys nothing here.
  /// </summary>
  protected virtual void AfterSwamp ()
    {
        RaiseDieEvent (this);
    }

    #endregion


}
