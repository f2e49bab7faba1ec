/*
 * A continue button for a finished mission. A release or the Escape key ends the current mission,
 * clears it, closes the parent panel and then asks the controller to check for further
 * completions.
 */
using UnityEngine;

public sealed class MissionCompleteInput : ButtonFeedbackInput
{
    public MissionFlightController controller;
    
    public override void Start()
    {
        base.Start();
        controller = cam.GetComponent<MissionFlightController>();
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ContinueClick();
        }
    }

    protected override void DoIt()
    {
        FeedbackOn();
    }

    protected override void StopIt()
    {
        FeedbackOff();
        ContinueClick();
    }

    /// <summary>
    /// Does nothing unless Start found a MissionFlightController on the camera.
    /// </summary>
    void ContinueClick()
    {
        if (controller == null)
        {
            return;
        }
        controller.EndMission();
        controller.currentMission = null;
        CloseThis(gameObject.transform.parent.gameObject);
        controller.MissionCompletionCheck();
    }
}
