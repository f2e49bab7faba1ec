using UnityEngine;

/// <summary>
/// The watch toggle of an achievement slot: one pack at a time is watched (its progress shows in
/// flight); the choice is kept in the pack and saved.
/// </summary>
public class AchiveWatchInput : IconInput
{
	public exSprite mark;
	public Color colorOn = Color.white;
	public Color colorOff = Color.gray;
	[HideInInspector] public AchiveSlot slot;

	private bool state;

	public bool State
	{
		get { return state; }
		set
		{
			// A pack shown as watched claims the controller's single watch.
			if (value && slot != null && slot.controler != null) slot.controler.SetWatch(true);
			state = value;
			if (mark != null) mark.color = value ? colorOn : colorOff;
		}
	}

	protected override void DoIt()
	{
		if (slot == null || slot.controler == null || slot.Achive == null) return;
		if (state)
		{
			slot.controler.SetWatch(false);
			State = false;
		}
		else if (slot.controler.SetWatch(true))
		{
			State = true;
		}
		slot.Achive.Watch = state;
		if (slot.controler.player != null) slot.controler.player.SaveOnDisk();
	}
}
