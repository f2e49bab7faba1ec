using UnityEngine;

public class PlayAnimationIgnoreTimeScale : MonoBehaviour {
	float startTime;
	
	public string animationName;
	AnimationState state;
	
	void Start () {
		startTime = Time.realtimeSinceStartup;
		if(animation != null)
		{
			state = animation[animationName];
			if(state != null)
			{
				state.weight = 1;
			}
		}
	}
	
	/// <summary>
	/// The clip is advanced by real time, so it still plays when Time.timeScale is 0. Disabling the
	/// state around Sample stops the normal update from also moving it.
	/// </summary>
	void Update () {
		if(state != null)
		{
			state.time = Time.realtimeSinceStartup - startTime;
			state.enabled = false;
			animation.Sample();
			state.enabled = true;
		}
	}
}
