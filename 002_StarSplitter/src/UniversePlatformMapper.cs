using UnityEngine;

/// <summary>On a universe-screen ship: the ship object that flies off into the portal.</summary>
public class UniversePlatformMapper : MonoBehaviour
{
	public GameObject ship;
}
