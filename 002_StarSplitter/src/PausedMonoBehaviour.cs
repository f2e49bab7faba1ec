using UnityEngine;

/// <summary>
/// Base for scripts that react when the game pauses or resumes.
/// </summary>
public class PausedMonoBehaviour : MonoBehaviour
{
	void Awake()
	{
		GameGlodal.PauseEvent += HandleCustomEvent;
	}

	void OnDestroy()
	{
		GameGlodal.PauseEvent -= HandleCustomEvent;
	}

	protected virtual void HandleCustomEvent(object sender, PauseEventArgs e)
	{
	}
}
