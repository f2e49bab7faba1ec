/*
 * Shows the asset's curVersion, prefixed with "v", on a sprite font.
 */
using UnityEngine;

public class VersionSetter : MonoBehaviour {

	public exSpriteFont	 font;
	public VersionTemper temper;

	void Start () {
		if (font != null && temper != null) {
			font.text = "v"+temper.curVersion;
		}
	}
}
