/*
 * Drives an on-screen control whose output comes from touch input. While pressed, Output is the
 * touch delta scaled by sensiative and divided by screen height, so the same finger travel gives
 * the same value at any resolution; otherwise it is midleOutput. The press-state overrides fade
 * the sprite colour between colorIdle and colorPres. They also move the control's screen position,
 * toward the clamped touch point while pressed or held and back toward its start when idle.
 */
using UnityEngine;

public class SpeedControler : IconInput
{
    public exScreenPosition screenPositioner;
    public Vector2 midleOutput;
    public float sensiative;
    public float deadZone;
    public float smoothSpeed;
    public Color colorIdle;
    public Color colorPres;

    private Vector2 controlPosition = new Vector2();
    /// <summary>
    /// Position recorded in Start; IdelIt eases back to it.
    /// </summary>
    private Vector2 idlePosition;
    private float smoothVelocity;

    public override void Start()
    {
        base.Start();

        // Reads the positioner once, so its values at Start set the rest position.
        idlePosition = controlPosition = new Vector2(screenPositioner.x, screenPositioner.y);
    }


    public Vector2 Output
    {
        get
        {
            if (hited)
            {
                // Example: a delta of 54 pixels with sensiative 2 on a 1080-pixel screen gives
                // 0.1.
                return input.DeltPosition*sensiative/Screen.height;
            }
            return midleOutput;
        }
    }

    public void Placing()
    {
        if (input != null)
        {
            var v = input.ClampPosition(deadZone);

            SetControler(v);
        }
    }

    /// <summary>
    /// Only y is smoothed; x keeps the value from Start, so the control slides along one vertical
    /// line.
    /// </summary>
    void SetControler(Vector2 v)
    {
        // smoothVelocity holds SmoothDamp's velocity between calls and must persist.
        controlPosition.y = Mathf.SmoothDamp(controlPosition.y, v.y, ref smoothVelocity, smoothSpeed);

        screenPositioner.x = controlPosition.x;
        screenPositioner.y = controlPosition.y;
    }

    void ChengeSpriteColor(float f)
    {
        sprite.color = Color.Lerp(colorIdle, colorPres, f);
    }

    /// <summary>
    /// On press the colour eases from idle to pressed over half a second, while the control starts
    /// following the touch.
    /// </summary>
    protected override void DoIt()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
                                                    "from", 0f,
                                                    "to", 1f,
                                                    "time", 0.5f,
                                                    "onupdate", "ChengeSpriteColor",
                                                    "looptype", iTween.LoopType.none
                                                )); 
        Placing();
    }

    protected override void StopIt()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
                                                    "from", 1f,
                                                    "to", 0f,
                                                    "time", 0.5f,
                                                    "onupdate", "ChengeSpriteColor",
                                                    "looptype", iTween.LoopType.none
                                                ));
        Placing();
    }

    protected override void HoldIt()
    {
        Placing();
    }

    protected override void IdelIt()
    {
        // Called repeatedly while idle, each call moves a smoothed step back toward the rest
        // position.
        SetControler(idlePosition);
    }
}
