/*
 * An on-screen joystick that turns a held touch into a 2D Output vector. While held, HoldIt takes
 * the world-space vector from the touch to the joystick centre and caps its length at
 * stickRestriction.x. It scales that vector by correctionSensitivity and by a sensitivity lerped
 * between minSens and maxSens from the "JoystickSense" preference, and keeps the stick sprite
 * inside the restriction box. StopIt zeroes Output and recentres the stick. Sensitivity is re-read
 * whenever PauseShow.SensitivityChanged fires; the handler is added in Start and removed in
 * OnDestroy.
 */
using UnityEngine;

public sealed class JoystickInput : IconInput
{
    private Transform me;
    public GameObject stick;
    private float playerSensitivity;

    public UnityEngine.Vector2 Output { get; private set; }

    public float minSens = 1.0f;
    public float maxSens = 4.0f;

    /// <summary>
    /// Scales world-space distance down into Output; HoldIt has a worked number.
    /// </summary>
    private readonly float correctionSensitivity = 0.001f;

    /// <summary>
    /// Box size around the centre: the stick sprite stays within half of each side, and x also caps
    /// the length of the Output vector.
    /// </summary>
    public UnityEngine.Vector2 stickRestriction = new UnityEngine.Vector2(32, 32);

    public exSpriteAnimation upAnimation;
    public exSpriteAnimation downAnimation;
    public exSpriteAnimation leftAnimation;
    public exSpriteAnimation rightAnimation;

    private readonly string AnimationName = "ScrollArow";

    public float highlightDelta = 0.002F;

	void Awake()
    {
        me = transform;
    }

    /// <summary>
    /// Editor outline of the stick box; me is set here because Awake may not have run in the
    /// editor.
    /// </summary>
    void OnDrawGizmos()
    {
        me = transform;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(new Vector3(me.position.x - stickRestriction.x/2, me.position.y - stickRestriction.y/2, 0),
                        new Vector3(me.position.x + stickRestriction.x/2, me.position.y - stickRestriction.y/2, 0));
        Gizmos.DrawLine(new Vector3(me.position.x - stickRestriction.x/2, me.position.y - stickRestriction.y/2, 0),
                        new Vector3(me.position.x - stickRestriction.x/2, me.position.y + stickRestriction.y/2, 0));
        Gizmos.DrawLine(new Vector3(me.position.x + stickRestriction.x/2, me.position.y + stickRestriction.y/2, 0),
                        new Vector3(me.position.x + stickRestriction.x/2, me.position.y - stickRestriction.y/2, 0));
        Gizmos.DrawLine(new Vector3(me.position.x + stickRestriction.x/2, me.position.y + stickRestriction.y/2, 0),
                        new Vector3(me.position.x - stickRestriction.x/2, me.position.y + stickRestriction.y/2, 0));
    }

    public override void Start()
    {
        base.Start();
        PauseShow.SensitivityChanged += UpdatePlayerSensitivity;
        UpdatePlayerSensitivity();
    }

    /// <summary>
    /// The stored preference is a percentage, so the default 50 gives 0.5, halfway between minSens
    /// and maxSens.
    /// </summary>
    void UpdatePlayerSensitivity()
    {
        playerSensitivity = PlayerPrefs.GetFloat("JoystickSense", 50f) * 0.01f;
    }
    
    private void OnDestroy()
    {
        PauseShow.SensitivityChanged -= UpdatePlayerSensitivity;      
    }

    /// <summary>
    /// On each axis, one arrow gets frame 1 and the other frame 0 when Output passes highlightDelta
    /// in that direction; inside the dead band both get frame 0.
    /// </summary>
    void HighlightArrows()
    {
        if (rightAnimation!=null && leftAnimation!=null)
        {
            if (Output.x > highlightDelta)
            {
                rightAnimation.SetFrame(AnimationName, 0);
                leftAnimation.SetFrame(AnimationName, 1);
            }
            else if (Output.x < -highlightDelta)
            {
                rightAnimation.SetFrame(AnimationName, 1);
                leftAnimation.SetFrame(AnimationName, 0);
            }
            else
            {
                rightAnimation.SetFrame(AnimationName, 0);
                leftAnimation.SetFrame(AnimationName, 0);
            }
        }
        if (upAnimation!=null && downAnimation!=null)
        {
            if (Output.y > highlightDelta)
            {
                upAnimation.SetFrame(AnimationName, 0);
                downAnimation.SetFrame(AnimationName, 1);
            }
            else  if (Output.y < -highlightDelta)
            {
                upAnimation.SetFrame(AnimationName, 1);
                downAnimation.SetFrame(AnimationName, 0);
            }
            else
            {
                upAnimation.SetFrame(AnimationName, 0);
                downAnimation.SetFrame(AnimationName, 0);
            }
        }
    }

    protected override void HoldIt()
    {
        base.HoldIt();
        if (input != null)
        {
            // The vector points from the touch to the centre, so a touch to the right gives a
            // negative x. The Vector2 clamp drops z.
            var stickVectorWorld = me.position - cam.ScreenToWorldPoint(input.Position);
            stickVectorWorld = Vector2.ClampMagnitude(stickVectorWorld, stickRestriction.x);
            if (stick != null)
            {
                Vector3 touchPoint = cam.ScreenToWorldPoint(input.Position);
                stick.transform.position = new Vector3(Mathf.Clamp(touchPoint.x, me.position.x - stickRestriction.x / 2, me.position.x + stickRestriction.x / 2), 
                    Mathf.Clamp(touchPoint.y, me.position.y - stickRestriction.y / 2, me.position.y + stickRestriction.y / 2),0 );
            }
            // Example: sensitivity 0.5 gives realSens 2.5, so a 20-unit offset yields an Output
            // length of 20 × 0.001 × 2.5 = 0.05.
            float realSens = Mathf.Lerp(minSens, maxSens, playerSensitivity);
            Output = stickVectorWorld * correctionSensitivity * realSens;

            HighlightArrows();
        }
    }

    protected override void StopIt()
    {
        base.StopIt();
        Output = Vector2.zero;
        HighlightArrows();
        if (stick != null)
        {
            stick.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Empty, so this control plays no sound from here.
    /// </summary>
    public override void PlaySound()
    {
        
    }
}
