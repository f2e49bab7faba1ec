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
	/// The clip is advanced by real time, so it still plays when Time.timeScale is 0. The state is
	/// enabled only for Sample, which stops the normal update from also moving it.
	/// </summary>
	void Update () {
		if(state != null)
		{
			state.time = Time.realtimeSinceStartup - startTime;
			state.enabled = true;
			animation.Sample();
			state.enabled = false;
		}
	}
}
