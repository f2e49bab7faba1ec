/*
 * Freezes the default clip on pause by saving and zeroing its speed, then puts the saved speed
 * back on resume.
 */
using UnityEngine;

public class PausetAnimation : PausedMonoBehaviour 
{
	private float lastSpeed;
	
	protected override void HandlePause(object sender, PauseEventArgs e)
	{
		if(animation == null)
			return;
		
		AnimationState state = animation[animation.clip.name];
		
		if(state == null)
			return;
		
		if(e.Pause)
		{
			lastSpeed = state.speed;
			state.speed = 0.0f;
		}
		else
		{
			state.speed = lastSpeed;
		}
	}
	
}
