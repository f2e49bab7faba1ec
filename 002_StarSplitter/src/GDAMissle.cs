/*
 * The base projectile for all weapons. Ini derives the per-second speed colSpeed from the side,
 * chooses a tracked transform or a fixed point as the target, and needs emiter to be set
 * beforehand. Move does no moving itself; subclasses call it first and then move root. It kills
 * the missile when the emitter or root is gone, when it falls behind the ship camera, when it
 * reaches its target, or when the countdown or life time runs out.
 */
using UnityEngine;

public class GDAMissle:GameDamagerActive
{
    #region public vars

    public enum WeaponOwner : byte
    {
        Droid,
        Player,
        Enemy
    }
    
    [HideInInspector]
    public Transform emiter;

    /// <summary>
    /// Set by the spawner before Ini. A Droid owner may lose its emitter without the missile dying.
    /// </summary>
    public GDAMissle.WeaponOwner owner = WeaponOwner.Player; //рассчет/определение фракции для нанесения урона
    
    protected bool countDonwDestroy  = false;//самоуничтожение по истечении времени
    public bool speedUpdate = true;//обновление скорости
    public bool distUpdate = false;//обновление растояния
    public float countDown;
    public float colSpeed;
    /// <summary>
    /// Infinite by default, so time-based death only happens when a subclass or the inspector sets
    /// a finite life.
    /// </summary>
    public float life = float.PositiveInfinity;
    /// <summary>
    /// When true, Move refreshes targetPosition from targetTransform each frame, so the missile
    /// follows a moving target.
    /// </summary>
    public bool targeting = true;
    public Vector3 _virtualpos;
    
    #endregion

    #region private vars
    
    protected Vector3 targetPosition;
    
    protected float distToEnemy;
    
    protected bool DieOnTargetPos = true;
    
    protected bool destroyIfBehindShip = true;
    #endregion
    
    #region behaviour
    
    public Player.EquipmentItem WeaponItem { get; set; }

    public override void Ini()
    {
        moveActive = true;

        // Only Enemy, Envarement and Player get a computed colSpeed; any other side keeps its
        // serialized value. Player missiles add the zoom term so they keep pace with the forward
        // scrolling.
        switch (side)
        {
            case ConflictSide.Enemy:
            case ConflictSide.Envarement:
                colSpeed = Tic.ticUnit / speedMove;
                break;
            case ConflictSide.Player:
                colSpeed = Tic.ticUnit / speedMove + Zoomer.zoom * Zoomer.speed * Tic.SecUnit;
                break;
        }

        DieOnTargetPos = true;

        if (targetTransform != null)
        {
            targetPosition = targetTransform.position;
            targetVector = targetPosition;
        }
        else
        {
            targetPosition = targetVector;
        }

        // emiter is read here without a check, so it must be assigned before Ini is called.
        distToEnemy = Vector3.Distance(emiter.position, targetPosition);

        base.Ini();
    }

    public override void Move()
    {
        //контроль наличия обязательных компонентов
        if (root == null || emiter == null && owner != WeaponOwner.Droid)
            //вдруг объект снесло до инициализации
        {
            Die();
            return;
        }

        //если динамически меняется растояние и скоростть 
        if (distUpdate && emiter != null)
        {
            distToEnemy = Vector3.Distance(emiter.position, targetPosition);
        }

        if (speedUpdate && side == ConflictSide.Player)
        {
            colSpeed = Tic.ticUnit / speedMove + Zoomer.zoom * Zoomer.speed * Tic.SecUnit;
        }

        //стоп если улетел за корабль сзади
        if (destroyIfBehindShip)
        {
            // The missile dies once it is more than 10 units behind the ship camera along Z.
            if (root.transform.position.z < Mapper.ShipCam.transform.position.z - 10)
            {
                Die();
                return;
            }
        }

        //обновление позиции цели
        if (targeting)
        {
            if (targetTransform != null)
            {
                targetPosition = targetTransform.position;
                targetVector = targetPosition;
            }
            else
            {
                targetPosition = targetVector;
            }
        }

        //смерть в точке
        if (DieOnTargetPos)
        {
            // Arrival is counted within half the diagonal of the collider bounds.
            if (Vector3.Distance(root.transform.position, targetPosition) < collider.bounds.size.magnitude / 2)
            {
                Die();
            }
        }

        //луч начало для обработки
        if (_laser)
        {
            //стоп если улетел за корабль сзади
            if (destroyIfBehindShip)
            {
                if (_virtualpos.z < Mapper.ShipCam.transform.position.z - 10)
                {
                    Die();
                    return;
                }
            }

            //обновление позиции цели
            if (targeting)
            {
                if (targetTransform != null)
                {
                    targetPosition = targetTransform.position;
                    targetVector = targetPosition;
                }
                else
                {
                    targetPosition = targetVector;
                }
            }

            //смерть в точке
            if (DieOnTargetPos)
            {
                if (Vector3.Distance(_virtualpos, targetPosition) < collider.bounds.size.magnitude / 2)
                {
                    Die();
                }
            }
        }//луч конец блока обработки

        //убийство по истечению интервала
        if (countDonwDestroy)
        {
            countDown -= Time.deltaTime;
            if (countDown <= 0)
            {
                Die();
            }
        }

        // Decreases every frame and kills the missile once it reaches zero.
        life -= Time.deltaTime;
        if (life <= 0)
        {
            Die();
        }
    }

    #endregion
    

    protected Vector3 ShipPosition
    {
        get
        {
            if (Mapper.mapper != null && Mapper.mapper.curShip != null)
            {
                return Mapper.mapper.curShip.transform.position;
            }

            return Vector3.zero;
        }
    }
}
