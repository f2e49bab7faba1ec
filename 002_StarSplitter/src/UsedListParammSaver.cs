/*
 * Saved progress plus a serialized string list named used.
 */
using System.Collections.Generic;

[System.Serializable]
public class UsedListParammSaver:ParammSaver {
	public List<string> used = new List<string>();
}
