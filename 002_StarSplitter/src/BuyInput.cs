using UnityEngine;

/// <summary>The buy / upgrade button of the item popup.</summary>
public class BuyInput : IconInput
{
	public ItemPopUp popUp;

	protected override void DoIt()
	{
		if (popUp != null) popUp.Buy();
	}
}
