/*
 * Asks the player whether to quit, using a shadow and scale animation like the yes/no dialog's. No
 * raises NoButton and closes the popup with one 0.3 s tween that ends in OnHide. Yes raises
 * YesButton, shrinks the popup and quits after a further 0.3 s wait; on that path neither the
 * popup nor the shadow is destroyed.
 */
using UnityEngine;
using System;

public sealed class ExitPopup : MonoBehaviour
{
	public LocalizationContent localizationContent;

	public GameObject shadowingPrefab;

	public exSpriteFont yesButtonText;
	public exSpriteFont noButtonText;

	public exSpriteFont descriptionText;

	public IconInput yesButton;
	public IconInput noButton;

	GameObject shadowing;

	Vector3 animScale = new Vector3(0f, 2, 1);

	public event System.Action NoButton;

	public event Action YesButton;

	void Awake()
	{
		// Subscribed before the localization early return, so the buttons work without texts.
		if (yesButton != null)
		{
			yesButton.OnStopIt += Yes;
		}
		if (noButton != null)
		{
			noButton.OnStopIt += No;
		}

		ButtonsInfo info = null;
		if (localizationContent != null)
		{
			info = localizationContent.GetButtonsInfo();
		}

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
		if (descriptionText != null)
		{
			descriptionText.text = info.exitText;
		}
	}

	void Yes()
	{
		if (YesButton != null)
		{
			YesButton();
		}
		iTween.ScaleTo(gameObject, iTween.Hash("scale", animScale,
			"time", .3f,
			"oncomplete", "OnQuit",
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
	}

	void No()
	{
		if (NoButton != null)
		{
			NoButton();
		}
		Hide();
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
		// Starts flat at (0, 2, 1) so that the tween to (1, 1, 1) reads as the popup opening.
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

	/// <summary>
	/// Removes the shadow first, then the popup itself.
	/// </summary>
	void OnHide()
	{
		if (shadowing != null)
		{
			Destroy(shadowing);
			shadowing = null;
		}
		Destroy(gameObject);
	}

	void OnQuit()
	{
		// Runs as a coroutine on this object once the closing tween has finished; Application.Quit
		// has no effect in the editor.
		StartCoroutine(WaitAndQuit());
	}

	System.Collections.IEnumerator WaitAndQuit()
	{
		yield return new WaitForSeconds(.3f);
		Application.Quit();
	}
}
