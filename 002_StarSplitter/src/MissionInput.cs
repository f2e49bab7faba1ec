/*
 * The missions button. On release it logs a "MissionsButton" Flurry event, then shows the missions
 * list when iconState is Invis and hides it otherwise; this class only reads iconState.
 */
using System.Collections;

using UnityEngine;

public class MissionInput : ButtonFeedbackInput
{
    public enum State
    {
        Invis,
        Vis
    }

    public Color colorPresActive;
    public Color colorActive;
    public AngarCameraControll CameraControll;
    private UniverseGuiShower universeShower;
    public State iconState;

    /// <summary>
    /// The shower is taken from CameraControll here, so CameraControll must be assigned before
    /// Start runs.
    /// </summary>
    public override void Start()
    {
        base.Start();
        universeShower = CameraControll.universeGuiShower;
    }

    /// <summary>
    /// Colour blends for a 0 to 1 value: f = 0 gives the first colour and f = 1 the second.
    /// </summary>
    void Tap(float f)
    {
        switch (iconState)
        {
            case State.Vis:
                sprite.color = Color.Lerp(colorIdle, colorPres, f);
                break;
            case State.Invis:
                sprite.color = Color.Lerp(colorActive, colorPresActive, f);
                break;
        }
    }

    void StopTap(float f)
    {
        switch (iconState)
        {
            case State.Invis:
                sprite.color = Color.Lerp(colorIdle, colorPresActive, f);
                break;
            case State.Vis:
                sprite.color = Color.Lerp(colorActive, colorPres, f);
                break;
        }
    }

    void RemoteTap(float f)
    {
        sprite.color = Color.Lerp(colorActive, colorIdle, f);
    }

    protected override void DoIt()
    {
        FeedbackOn();
    }

    protected override void StopIt()
    {
        FeedbackOff();
        Flurry.DoEvent("MissionsButton", new Hashtable());
        if (iconState == State.Invis)
        {
            universeShower.ShowMissions();
        }
        else
        {
            universeShower.HideMissions();
        }
    }
}
