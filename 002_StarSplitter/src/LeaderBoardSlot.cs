/*
 * A leaderboard row that either reports a tap or scrolls its LeaderBoardControler. A mostly
 * vertical drag switches it into Scroll, Update then scrolls every frame, and the release ends the
 * scroll; a release without scrolling raises OnClicked instead. Start fills counter with the
 * handler's progress text.
 */
using UnityEngine;

public class LeaderBoardSlot : IconInput
{
    public enum MovementType
    {
        Non,
        Scroll
    }

    public LeaderBoardControler controler;
    [HideInInspector]
    public MovementType movement;

    public TriggerHandlerLeaderBoard handler;

    public exSpriteFont counter;

    public event System.Action<TriggerHandlerLeaderBoard> OnClicked;
    

    public override void Start()
    {
        base.Start();
        movement = MovementType.Non;
        if (handler != null && counter != null)
        {
            counter.text = handler.GetProgressString();
        }
    }

    public override void PlaySound()
    {
        
    }

    public void Rebuild()
    {
        if (controler != null && controler.soft!=null)
        {
            controler.soft.UpdateClipList();
        }
    }

    /// <summary>
    /// Scroll starts once the drag exceeds 5 units and its vertical part is more than twice the
    /// horizontal: (3, 10) scrolls because 5 &gt; 3, while (6, 10) does not.
    /// </summary>
    protected override void HoldIt()
    {
        
        if (movement != MovementType.Non)
        {
            return;
        }
        if (Mathf.Abs(input.DeltPosition.magnitude) > 5f)
        {
            if (Mathf.Abs(input.DeltPosition.y / 2) > Mathf.Abs(input.DeltPosition.x))
            {
                movement = MovementType.Scroll;
                controler.ScrollStart();
            }
        }
      
    }

    /// <summary>
    /// A plain tap raises OnClicked only when a handler with a non-empty tableID is set.
    /// </summary>
    protected override void StopIt()
    {
        switch (movement)
        {
            case MovementType.Non:
                if (handler != null && handler.tableID != string.Empty)
                {
                    if (OnClicked != null)
                    {
                        OnClicked(handler);
                    }
                }
                break;
            case MovementType.Scroll:
                controler.ScrollStop();
                break;

        }
        movement = MovementType.Non;
    }

    /// <summary>
    /// Scrolls by the vertical drag as a share of screen height times 200, reversed: 10 px on a
    /// 1000 px screen gives ScrollBy(-2).
    /// </summary>
    public override void Update()
    {
        base.Update();
        switch (movement)
        {
            case MovementType.Non:
                break;
            case MovementType.Scroll:
                controler.ScrollBy(-(input.DeltPosition.y/Screen.height)*200f);
                break;
        }
    }
}
