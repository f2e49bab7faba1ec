using UnityEngine;

/// <summary>
/// The pause button (or Back): pauses the game and opens the pause screen, which shows the button
/// again when it closes.
/// </summary>
public class PauseInput : IconInput
{
	public GameObject pausePrefab;
	public GameObject shadowingPrefab;

	bool show = true;

	public bool Show
	{
		get { return show; }
		set
		{
			show = value;
			if (sprite != null)
				sprite.enabled = value;
			if (collider != null)
				collider.enabled = value;
		}
	}

	protected override void DoIt()
	{
		OpenPause();
	}

	public override void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape))
			OpenPause();
	}

	void OpenPause()
	{
		if (!show || GameGlodal.Pause || pausePrefab == null)
			return;
		Show = false;
		GameGlodal.Pause = true;
		GameObject pauseScreen = Instantiate(pausePrefab) as GameObject;
		PauseShow pauseShow = pauseScreen.GetComponentInChildren<PauseShow>();
		if (pauseShow == null)
			return;
		pauseShow.PauseInput = this;
		if (shadowingPrefab != null)
			pauseShow.Shadowing = Instantiate(shadowingPrefab) as GameObject;
		pauseShow.Show();
	}
}
