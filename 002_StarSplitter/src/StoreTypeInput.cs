using UnityEngine;

/// <summary>A store category arrow: flips the store to the next or previous category.</summary>
public class StoreTypeInput : IconInput
{
	public StoreControler controler;
	public bool toNext = true;

	protected override void DoIt()
	{
		if (controler != null) controler.ChangeType(toNext);
	}
}
