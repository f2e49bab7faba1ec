/*
 * Droid that fades the current ship's material colour to the ship damager's invisible colour on
 * Ini. Remove fades it back to the original colour and then dies. Each fade runs 0.5 s through an
 * iTween value tween that calls a colour callback with 0 to 1. currentColor holds the start colour
 * of whichever fade is running.
 */
using UnityEngine;

public sealed class GDADroidStealth : GDADroid
{
    //[Fields]

    /// <summary>The ship damager</summary>
    GameDamagerShip shipDamager;

    /// <summary>The current color</summary>
    Color currentColor = Color.clear;

    //[Methods]

    /// <summary>Inis this instance.</summary>
    public override void Ini()
    {
        base.Ini();

        // The damager is looked up once, and every colour step guards against a missing damager,
        // renderer or material.
        shipDamager = Mapper.mapper.curShip.GetComponent<GameDamagerShip>();

        if (shipDamager != null && shipDamager.render != null && shipDamager.render.material != null)
        {
            // This snapshot is the start of the fade; without a material, currentColor stays clear
            // and is never applied.
            currentColor = shipDamager.render.material.color;
        }

        iTween.ValueTo(gameObject, iTween.Hash("name", "flash", "from", 0f, "to", 1f, "time", 0.5f, "onupdate", "MakeInvisibleColor"));
    }

    /// <summary>Makes the color of the invisible.</summary>
    /// <param name="value">The value.</param>
    void MakeInvisibleColor(float value)
    {
        if (shipDamager != null && shipDamager.render != null && shipDamager.render.material != null)
        {
            shipDamager.render.material.color = Color.Lerp(currentColor, shipDamager.invisibleColor, value);
        }
    }

    /// <summary>Makes the color of the original.</summary>
    /// <param name="value">The value.</param>
    void MakeOriginalColor(float value)
    {
        if (shipDamager != null && shipDamager.render != null && shipDamager.render.material != null)
        {
            shipDamager.render.material.color = Color.Lerp(currentColor, shipDamager.OriginalColor, value);
        }
    }

    /// <summary>Removes this instance.</summary>
    public override void Remove()
    {
        // Stops base movement for the rest of the droid's life.
        moveActive = false;

        if (shipDamager!= null && shipDamager.render != null && shipDamager.render.material != null)
        {
            // Resampling makes the return fade start from the current colour, so a Remove during
            // the fade-in does not jump.
            currentColor = shipDamager.render.material.color;
        }

        // When the fade ends, AfterAnimation calls Die.
        iTween.ValueTo(gameObject, iTween.Hash("name", "flash", "from", 0f, "to", 1f, "time", 0.5f, "onupdate", "MakeOriginalColor", "oncomplete", "AfterAnimation"));
    }

    /// <summary>Afters the animation.</summary>
    void AfterAnimation()
    {
        Die();
    }
}
