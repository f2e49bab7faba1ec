using UnityEngine;

/// <summary>The +1 / +10 ammo button of the item popup; an inactive one ignores taps.</summary>
public class AmmoAddInput : IconInput
{
	public ItemPopUp popUp;
	public int count = 1;
	public Color colorActive = Color.white;
	public Color colorInactive = Color.gray;

	private bool isActive = true;

	public bool IsActive
	{
		get { return isActive; }
		set
		{
			isActive = value;
			if (sprite != null) sprite.color = value ? colorActive : colorInactive;
		}
	}

	protected override void DoIt()
	{
		if (isActive && popUp != null) popUp.AddAmmo(count);
	}
}
