/*
 * Asset holding the current version string that VersionSetter displays.
 */
using UnityEngine;

public class VersionTemper : ScriptableObject {
	public string curVersion;
}
