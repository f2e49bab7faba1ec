/*
 * Each frame rewrites a text sprite with the three progress values, one per line, rounded to one
 * decimal: 12.36 shows as 12.4.
 */
using UnityEngine;

public class DebugingLine : MonoBehaviour
{
	
	public exSpriteFont texter;

	public THLongDistanceTrucker longDistanceTrucker;

	void Update()
	{
		string progressText = "Bronze = " + longDistanceTrucker.progressBronz.ToString("0.0");
		progressText += "\nSilver = " + longDistanceTrucker.progressSilver.ToString("0.0");
		progressText += "\nGold = " + longDistanceTrucker.progressGold.ToString("0.0");

		texter.text = progressText;
	}
}
