using UnityEngine;
using System.Collections;

public class FacebookConector
{

	static readonly AndroidJavaClass UnityAndroidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	static readonly AndroidJavaObject Activity = UnityAndroidClass.GetStatic<AndroidJavaObject>("currentActivity");

	const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";

	private static AndroidJavaObject facebook;

	public static bool athtor = false;

	/// <summary>
	/// Android only: passes each map entry as a string into a Bundle for the native connector,
	/// which reports back to the object named receiver using method.
	/// </summary>
	public static void PostMessage(GameObject receiver, string method, Hashtable map)
	{
		AndroidJavaObject parameters = new AndroidJavaObject("android.os.Bundle");
		foreach (DictionaryEntry entry in map)
		{
            AndroidJavaObject key = new AndroidJavaObject("java.lang.String", entry.Key.ToString());
            AndroidJavaObject value = new AndroidJavaObject("java.lang.String", entry.Value.ToString());
			parameters.Call("putString", key, value);
		}

		// A new native connector is created on every post and replaces the previous reference.
		facebook = new AndroidJavaObject("com.dravolin.facebookconector.FacebookConector", FacebookAppID, receiver.name, method);

		if (facebook != null)
		{
			facebook.Call("postMassage", Activity, parameters, receiver.name, method);
		}
	}
}
