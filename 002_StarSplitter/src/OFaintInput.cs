/*
 * A button that localizes its label on start and calls OFaint's dashboard entry when pressed. It
 * also has helpers that enable or disable the colliders of the leaderboard slots, the back button
 * and itself, and one that unlocks them and opens the Game Center URL.
 */
using UnityEngine;
using System.Collections.Generic;

public class OFaintInput : IconInput {

	public LocalizationContent localizationContent;
	public exSpriteFont buttonText;
	public DialogPopup  dialogPopup;
	
	private string warnText = string.Empty;
	
	
	public List<LeaderBoardSlot> lbSlots;
	
	public ShipSelectorInput backButton;
	public AchiveControler achiveControler;
	
	public override void Start ()
	{
		base.Start ();
		ButtonsInfo content = null;
		if(localizationContent != null)
		{
			content = localizationContent.GetButtonsInfo();
		}
		// With no localization content, the label and the warning text keep their defaults.
		if(content == null)
			return;
		
		if(buttonText != null)
		{
			buttonText.text = content.openfeintText;
		}
		
		if(warnText != null)
		{
			warnText = content.gamecenterDialogText;
		}
	}
	
	protected override void DoIt ()
	{
		OFaint.ViewDashboard();
	}
	
	private void OpenGamecenter()
	{
		UnlockScreen();
		Application.OpenURL("gamecenter:");
	}
	
	private void UnlockScreen()
	{
		if(achiveControler != null)
			achiveControler.UnlockSlots();
		
		// The back button and own collider are switched inside the loop, so an empty lbSlots list
		// leaves them unchanged.
		foreach(LeaderBoardSlot lb in lbSlots)
		{
			lb.collider.enabled = true;
			backButton.collider.enabled = true;
			collider.enabled = true;
		}
		
		
	}
	
	private void LockScreen()
	{
		if(achiveControler != null)
			achiveControler.LockSlots();
		
		foreach(LeaderBoardSlot lb in lbSlots)
		{
			lb.collider.enabled = false;
			backButton.collider.enabled = false;
			collider.enabled = false;
		}
	}
}
