using UnityEngine;

/// <summary>
/// A popup button: tints its sprite from colorIdle to colorPres while pressed, and closes the
/// popup it sits on, optionally going back to the hangar.
/// </summary>
public class ButtonFeedbackInput : IconInput
{
	public Color colorIdle = Color.white;
	public Color colorPres = Color.gray;

	public override void Start()
	{
		base.Start();
		if (sprite == null) sprite = GetComponent<exSprite>();
	}

	protected void FeedbackOn()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "onupdate", "Feedback", "looptype", iTween.LoopType.none, "ignoretimescale", true));
	}

	protected void FeedbackOff()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "onupdate", "Feedback", "looptype", iTween.LoopType.none, "ignoretimescale", true));
	}

	void Feedback(float f)
	{
		if (sprite != null) sprite.color = Color.Lerp(colorIdle, colorPres, f);
	}

	protected void CloseThis(GameObject popup)
	{
		if (popup != null) Destroy(popup);
	}

	/// <summary>Closes the popup and returns to the hangar, unpaused.</summary>
	protected void CloseThisAndLoad(GameObject popup)
	{
		CloseThis(popup);
		GameGlodal.Pause = false;
		Application.LoadLevel(1);
	}
}
