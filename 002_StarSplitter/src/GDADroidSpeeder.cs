using UnityEngine;

/// <summary>
/// Ramps Zoomer.speed from 1 up to speedModifier over AccelerateTime, and back down before the
/// droid's time runs out.
/// </summary>
public sealed class GDADroidSpeeder : GDADroid
{
    //[Fields]

    /// <summary>The speed factor</summary>
    float speedFactor = NormalSpeed;

    //[ExternalProperties]

    /// <summary>The normal speed</summary>
    const float NormalSpeed = 1f;

    /// <summary>The accelerate time</summary>
    public float AccelerateTime = 1f;

    //[Methods]

    /// <summary>Inis this instance.</summary>
    public override void Ini()
    {
        base.Ini();

        if (droidItem != null)
        {
            speedFactor = droidItem.speedModifier;
        }

        // onupdate sends 0→1 to Accelerate, which lerps the global speed.
        iTween.ValueTo(gameObject, iTween.Hash("name", "flash", "from", 0f, "to", 1f, "time", AccelerateTime, "onupdate", "Accelerate"));
    }

    /// <summary>Accelerates the specified value.</summary>
    /// <param name="value">The value.</param>
    void Accelerate(float value)
    {
        Zoomer.speed = Mathf.Lerp(NormalSpeed, speedFactor, value);
    }

    /// <summary>Updates this instance.</summary>
    public override void Update()
    {
        base.Update();

        // Removal begins AccelerateTime early so the slowdown ends near droidItem.time. moveActive
        // becomes false in Remove, so this fires once.
        if (moveActive && !GameGlodal.Pause && LifeTimer >= droidItem.time - AccelerateTime)
        {
            Remove();
        }
    }

    /// <summary>Removes this instance.</summary>
    public override void Remove()
    {
        moveActive = false;
        iTween.ValueTo(gameObject, iTween.Hash("name", "flash", "from", 1f, "to", 0f, "time", AccelerateTime, "onupdate", "Accelerate", "oncomplete", "OnComplete"));
    }

    /// <summary>Called when [complete].</summary>
    void OnComplete()
    {
        // Dies only after the speed is back at 1.
        Die();
    }
}
