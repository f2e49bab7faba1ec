/*
 * Runs a yes/no popup with localized button labels. Show spawns an optional shadow one unit
 * further along z and grows the popup from the flat scale (0, 2, 1) to normal size in 0.3 s. A tap
 * raises YesButton or NoButton first and then animates the popup closed. Closing ends in OnHide,
 * which destroys the shadow and the popup, so each instance is shown only once. Every tween
 * ignores time scale, so the popup still animates while Time.timeScale is 0.
 */
using UnityEngine;
using System;

public sealed class DialogPopup : MonoBehaviour
{
	public LocalizationContent localizationContent;

	public GameObject shadowingPrefab;

	public exSpriteFont yesButtonText;
	public exSpriteFont noButtonText;
	public exSpriteFont messageText;

	public IconInput yesButton;
	public IconInput noButton;

	GameObject shadowing;

	Vector3 animScale = new Vector3(0f, 2, 1);

	public event System.Action NoButton;

	public event Action YesButton;

	public void SetText(string message)
	{
		messageText.text = message;
	}

	void Awake()
	{

		ButtonsInfo info = null;
		if (localizationContent != null)
		{
			info = localizationContent.GetButtonsInfo();
		}

		// Without ButtonsInfo this returns before the button handlers are attached, so taps raise
		// no events.
		if (info == null)
			return;
		if (yesButtonText != null)
		{
			yesButtonText.text = info.yesButton;
		}
		if (noButtonText != null)
		{
			noButtonText.text = info.noButtonText;
		}

		if (yesButton != null)
		{
			yesButton.OnStopIt += Yes;
		}
		if (noButton != null)
		{
			noButton.OnStopIt += No;
		}
	}

	void Yes()
	{
		if (YesButton != null)
		{
			YesButton();
		}
		// The oncomplete Hide starts a second 0.3 s tween to the same scale, so about 0.6 s pass
		// before OnHide runs.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", animScale,
			"time", .3f,
			"oncomplete", "Hide",
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
	}

	void No()
	{
		if (NoButton != null)
		{
			NoButton();
		}

		iTween.ScaleTo(gameObject, iTween.Hash("scale", animScale,
			"time", .3f,
			"oncomplete", "Hide",
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
	}

	public void Show()
	{
		if (shadowingPrefab != null)
		{
			shadowing = (GameObject)Instantiate(shadowingPrefab, Vector3.zero, Quaternion.identity);
			if (shadowing != null)
			{
				shadowing.transform.position = new Vector3(0f, 0f, transform.position.z + 1f);
			}
		}
		transform.localScale = animScale;

		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1),
			"time", .3f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
	}

	public void Hide()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", animScale,
			"time", .3f,
			"oncomplete", "OnHide",
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
	}

	void OnHide()
	{
		if (shadowing != null)
		{
			Destroy(shadowing);
			shadowing = null;
		}
		Destroy(gameObject);
	}
}
