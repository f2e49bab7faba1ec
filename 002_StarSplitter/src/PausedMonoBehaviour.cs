using UnityEngine;

/// <summary>
/// Base for scripts that react when the game pauses or resumes.
/// </summary>
public class PausedMonoBehaviour : MonoBehaviour
{
	void Awake()
	{
		GameGlodal.PauseEvent += HandlePause;
	}

	void OnDestroy()
	{
		GameGlodal.PauseEvent -= HandlePause;
	}

	protected virtual void HandlePause(object sender, PauseEventArgs e)
	{
	}
}
