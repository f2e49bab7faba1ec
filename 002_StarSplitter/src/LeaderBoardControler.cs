/*
 * Scrolls a column of leaderboard slots by drag and opens a board's dashboard when a slot is
 * tapped. ScrollStart, ScrollBy and ScrollStop set a target offset, and Update eases the slot
 * container toward it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The leaderboard list: scrolls its slots inside the soft clip; a tapped slot opens its board.</summary>
public class LeaderBoardControler : MonoBehaviour
{
	public exSoftClip soft;
	public Transform slotsObject;
	public List<LeaderBoardSlot> slots;
	public float slotHeight = 36;

	private Vector3 scroledPos;
	private Vector3 scroledPosStarted;
	private Vector3 vel;
	private float max;

	void Start()
	{
		foreach (LeaderBoardSlot slot in slots)
			if (slot != null) slot.OnClicked += OpenBoard;
		// Sets the scroll range: 10 slots of 36 in a clip 200 high give a max of 160, and a list
		// shorter than the clip gets 0.
		max = soft != null ? Mathf.Max(0, slots.Count * slotHeight - soft.height) : 0;
	}

	void OnDestroy()
	{
		foreach (LeaderBoardSlot slot in slots)
			if (slot != null) slot.OnClicked -= OpenBoard;
	}

	void OpenBoard(TriggerHandlerLeaderBoard handler)
	{
		OFaint.LaunchDashboardWithLeaderboardID(handler.tableID);
	}

	public void ScrollStart()
	{
		scroledPosStarted = scroledPos;
	}

	public void ScrollBy(float yS)
	{
		// While dragging, the list may overshoot either end by half a slot.
		scroledPos.y = Mathf.Clamp(scroledPosStarted.y + yS, -slotHeight / 2, max + slotHeight / 2);
	}

	/// <summary>Snaps to a whole slot within the list.</summary>
	public void ScrollStop()
	{
		scroledPos.y = Mathf.Clamp(Mathf.Round(scroledPos.y / slotHeight) * slotHeight, 0, max);
	}

	void Update()
	{
		if (slotsObject != null)
			slotsObject.localPosition = Vector3.SmoothDamp(slotsObject.localPosition, scroledPos, ref vel, 0.2f);
	}
}
