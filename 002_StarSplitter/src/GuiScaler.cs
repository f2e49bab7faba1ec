using UnityEngine;

/// <summary>GUI units per screen pixel against the layout's reference height.</summary>
public class GuiScaler : MonoBehaviour
{
	public static float ScaleFactor = 1f;
	public float referenceHeight = 640;

	void Awake()
	{
		ScaleFactor = referenceHeight / Screen.height;
	}
}
