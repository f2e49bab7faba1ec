using UnityEngine;

/// <summary>
/// A leaderboard figure: progressMax is the score shown; tableID names the board (empty: none).
/// </summary>
public class TriggerHandlerLeaderBoard:TriggerHandler {

	public string tableID = string.Empty;

	public virtual string GetProgressString() {
		return Mathf.FloorToInt(progressMax).ToString();
	}
}
