/*
 * Shrinks every listed control once the player's HP reaches zero or below, using unscaled time so
 * this works while paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnDeathControllsFader : MonoBehaviour {
	public List<GameObject> controls;
	
	void Update () {
		// Runs each frame, so the tweens are started again on every frame the HP stays at or below
		// zero.
		if(Mapper.mapper.player.curHP <= 0)
		{
			HideControls();
		}
	}
	
	void HideControls()
	{
		foreach(GameObject go in controls)
		{
			if(go != null)
			{
			iTween.ScaleTo(go, iTween.Hash("scale", new Vector3( 4.0f, 0.0f, 1.0f), 
												   "time",0.3f,
												   "ignoretimescale",true ));
			}
		}
	}
}
