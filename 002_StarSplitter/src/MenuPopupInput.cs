/*
 * A button whose release hides the popup of the UniverseGuiShower reached through the "Camm"
 * object.
 */
using UnityEngine;

public class MenuPopupInput : ButtonFeedbackInput
{
    protected override void DoIt()
    {
        FeedbackOn();
    }

    protected override void StopIt()
    {
        FeedbackOff();
        UniverseGuiShower shower = GameObject.Find("Camm").GetComponent<AngarCameraControll>().universeGuiShower;
        shower.HidePopup();
    }
}
