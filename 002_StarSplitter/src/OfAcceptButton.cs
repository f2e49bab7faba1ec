/*
 * Loads scene index 3 on the first press only; later presses do nothing.
 */
using UnityEngine;

public class OfAcceptButton : IconInput {

	bool isActive = true;
	protected override void DoIt ()
	{
		if(isActive)
		{
			isActive = false;
			Application.LoadLevel(3);
		}
	}
}
