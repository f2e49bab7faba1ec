/*
 * Accept and Decline buttons of a new-mission popup, told apart by their object names. Either
 * choice, or Escape, which counts as decline, tells the MissionFlightController, logs a Flurry
 * event, saves the player and closes the parent panel. The panel closes with a scene load unless
 * the controller reports that it showed a rate-the-app popup.
 */
using System.Collections;
using UnityEngine;

public class MissionPopupInput : ButtonFeedbackInput
{
    public MissionFlightController controller;

    /// <summary>
    /// Static, so it is shared by both buttons: the first accept or decline blocks every later one
    /// until any instance is destroyed.
    /// </summary>
    private static bool wasClicked = false;

    void OnDestroy()
    {
        wasClicked = false;
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DeclineClicked();
        }
    }

	public override void Start () 
    {
        base.Start();
	    controller = cam.GetComponent<MissionFlightController>();
    }

    protected override void DoIt()
    {
        FeedbackOn();
    }

    /// <summary>
    /// Objects named anything other than "Accept" or "Decline" only get the press feedback.
    /// </summary>
    protected override void StopIt()
    {
        FeedbackOff();
        if (gameObject.name == "Accept")
        {
            AcceptClicked();
            if (controller!=null && controller.player!=null)
            {
                controller.player.SaveOnDisk();
            }
            return;
        }
        if (gameObject.name == "Decline")
        {
            DeclineClicked();
            if (controller != null && controller.player != null)
            {
                controller.player.SaveOnDisk();
            }
            return;
        }
    }

    void AcceptClicked()
    {
        if (wasClicked || controller == null)
        {
            return;
        }
        wasClicked = true;
        if (controller.currentMission != null)
        {
            // The mission name is read before AcceptMission runs and currentMission is cleared.
            Hashtable parameters = new Hashtable();
            parameters.Add("Accept", controller.currentMission.name);
            controller.AcceptMission();
            controller.currentMission = null;
            Flurry.DoEvent("NewMission", parameters);
        }
        if (controller.ShowRateMyAppPopup())
        {
            CloseThis(gameObject.transform.parent.gameObject);
        }
        else
        {
            CloseThisAndLoad(gameObject.transform.parent.gameObject);
        }
    }

    void DeclineClicked()
    {
        if (wasClicked || controller == null)
        {
            return;
        }
        wasClicked = true;
        if (controller.currentMission != null)
        {
            Hashtable parameters = new Hashtable();
            parameters.Add("Decline", controller.currentMission.name);
            controller.DeclineMission();
            controller.currentMission = null;
            Flurry.DoEvent("NewMission", parameters);
        }
        if (controller.ShowRateMyAppPopup())
        {
            CloseThis(gameObject.transform.parent.gameObject);
        }
        else
        {
            CloseThisAndLoad(gameObject.transform.parent.gameObject);
        }
    }
}
