/*
 * Removes its object at once when it lies more than dist units behind the ship camera along z.
 */
using UnityEngine;

public class DestroyerAffterCameraOffset : MonoBehaviour
{

	public float dist = 10f;

	void Update()
	{
		if (Mapper.ShipCam == null)
			return;
		if (gameObject.transform.position.z < Mapper.ShipCam.transform.position.z - dist)
			DestroyImmediate(gameObject);
	}
}
