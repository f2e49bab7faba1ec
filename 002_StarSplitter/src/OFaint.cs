/*
 * Holds static state shared by other classes: the player reference, the version and duck values,
 * and load and unlock flags. It also holds static entry points named for scores, dashboards,
 * saving, loading and achievements. Every method body shown is empty, so a call returns at once
 * and changes none of that state.
 */
using UnityEngine;
using System;

public class OFaint
{
	
	private const string AppName = "StarSplitter";
	private const string Key = "YOUR_APP_KEY";
	private const string Secret = "YOUR_APP_SECRET";
	private const string Id = "YOUR_APP_ID";
	
	public const string VersionBoardNumber = "1154237";
	public const string DuckBoardNumber = "1154247";
	
	private static OFaint instance;
	private static bool AchievementUnlocked;
	private OfOverrideDialogue OfDialogue;
	/// <summary>
	/// These public flags start false and nothing in this class sets them, so their values come
	/// only from other code.
	/// </summary>
	public static bool initialized = false;
	
	public static bool LoadFromOf = false;
	
	public static Player player;
	private static bool _loadedPref = false;
	public static int Version;
	public static int UnDuck;
	
	public static void Start()
	{
	}
	
	public static void Init ()
	{
		
	}
	
	public static void SubmitScore(float score, string leaderboardID, string text)
	{
		
	}
	
	public static void ViewDashboard(){
		
	}
	
	public static void LaunchDashboardWithLeaderboardID(string leaderboard){
		
	}
	
	public static void SaveToBlob()
	{		
	}
	
	private static void GetTheVersion (bool result, double highScore, string formattedHighScore)
	{
	}
	
	public static void CheckVersion ()
	{
	}
	
	public static void LoadFromBlob()
	{      
	}
	
	private static void GetTheDuck (bool result, double highScore, string formattedHighScore)
	{
	}
	
	private static void LoadPrefSucc (bool success)
	{
	}
	
	public static void UnlockAchievement (int achievementID)
	{
	}
	
}
