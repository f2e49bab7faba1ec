/*
 * Shows a message box that pops in from a squashed scale and gets its text from SetText. When the
 * Continue button is released it raises OnContinueClick, then shrinks away and destroys itself.
 * Both scale tweens ignore time scale.
 */
using System;
using UnityEngine;

/// <summary>A message with a Continue button; Continue raises OnContinueClick and closes it.</summary>
public class MessagePopup : MonoBehaviour
{
	public exSpriteFont messageText;
	public IconInput continueButton;

	public event Action OnContinueClick;

	void Awake()
	{
		if (continueButton != null) continueButton.OnStopIt += Continue;
	}

	public void SetText(string message)
	{
		if (messageText != null) messageText.text = message;
	}

	public void Show()
	{
		transform.localScale = new Vector3(0f, 2f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
	}

	void Continue()
	{
		// Listeners run before the closing tween starts, while the popup still exists.
		if (OnContinueClick != null) OnContinueClick();
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 2f, 1f), "time", 0.3f, "oncomplete", "DestroyIt", "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
	}

	void DestroyIt()
	{
		Destroy(gameObject);
	}
}
