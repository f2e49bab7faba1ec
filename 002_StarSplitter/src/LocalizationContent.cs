using UnityEngine;

/// <summary>The game's texts, an asset (Resources/LocalizationContent.json).</summary>
public class LocalizationContent : ScriptableObject
{
	public ButtonsInfo buttonsInfo;

	public ButtonsInfo GetButtonsInfo()
	{
		return buttonsInfo;
	}
}
