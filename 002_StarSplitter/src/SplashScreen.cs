/*
 * Toggles an exit confirmation popup with the Escape key. A press counts only once 0.6 seconds
 * have passed since the last toggle or the scene start. Either popup button closes the popup.
 * While it is open, the tap button's collider is off, so taps cannot reach that button.
 */
using UnityEngine;

public sealed class SplashScreen : MonoBehaviour
{
	public GameObject exitPopupPrefab;

	public IconInput tapButton;

	private bool popupShowed;

	private float exitPopupTimer;

	private ExitPopup exitPopup;
	
	private readonly float popupDelay = 0.6f;

	private void Update()
	{
		exitPopupTimer += Time.deltaTime;
		if (exitPopupTimer > popupDelay && Input.GetKeyDown(KeyCode.Escape))
		{
			if (popupShowed)
				HideExitPopup();
			else
				ShowExitPopup();
		}
	}
	
	private void HideExitPopup()
	{
		exitPopupTimer = 0;
		popupShowed = false;
		if (exitPopup != null)
		{
			// Unsubscribing first keeps a later popup from calling back into a stale handler.
			exitPopup.YesButton -= HideExitPopup;
			exitPopup.NoButton -= HideExitPopup;
			exitPopup.Hide();
			exitPopup = null;
		}
		if (tapButton != null)
			tapButton.gameObject.collider.enabled = true;
	}
	
	private void ShowExitPopup()
	{
		exitPopupTimer = 0;
		popupShowed = true;
		if (exitPopupPrefab != null)
		{
			var popup = Instantiate(exitPopupPrefab, new Vector3(0, 0, 150), Quaternion.identity) as GameObject;
			if (popup != null)
			{
				exitPopup = popup.GetComponent<ExitPopup>();
				if (exitPopup != null)
				{
					exitPopup.Show();
					exitPopup.YesButton += HideExitPopup;
					exitPopup.NoButton += HideExitPopup;
				}
			}
		}
		if (tapButton != null)
			tapButton.gameObject.collider.enabled = false;
	}
}
