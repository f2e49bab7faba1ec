/*
 * Holds one language's user-facing strings as a serializable set of fields, so an asset such as
 * LocalizationContent can store them and screens can read the text they need by field name.
 */
using System;

/// <summary>The button, label and message texts of one language.</summary>
[Serializable]
public class ButtonsInfo
{
	public string goButtonText, waitButtonText, backButtonText, yesButton, noButtonText, continueButtonText, exitText;
	public string openfeintText, gamecenterDialogText, twitterText, facebookText;
	public string weaponsText, armourText, droidsText, lockedText, equippedText, equipedOnText, laserUpText, buyText;
	public string progressText, achievedText, kmText, kmLeftText, totalKmText, recordText, newRecordText;
	public string endFlyCaptionText, endFlyShareText, pointsEarnedText, flyingTimeText, damageDealtText;
	public string starsplittersText, scienceCorpText, earthEmpireText, rebelAllianceText;
}
