/*
 * Removes its object once the particle system, children included, stops being alive, or when there
 * is none.
 */
using UnityEngine;

public class DestroyShuriken : MonoBehaviour
{

	void LateUpdate()
	{
		if (particleSystem == null || !particleSystem.IsAlive(true))
		{
			Destroy(gameObject);
		}
	}
}
