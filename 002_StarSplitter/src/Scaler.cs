using UnityEngine;

/// <summary>
/// Grows obj from fromScale to its own scale as the ship camera comes within growDistance tics;
/// effects that shrink the object switch it off.
/// </summary>
public class Scaler : MonoBehaviour
{
	public bool enable = true;
	public GameObject obj;
	public float fromScale = 0.2f;
	public float growDistance = 10f;
	Vector3 full;

	void Start()
	{
		if (obj == null)
			obj = gameObject;
		full = obj.transform.localScale;
	}

	void Update()
	{
		if (!enable || obj == null || Mapper.ShipCam == null)
			return;
		float d = obj.transform.position.z - Mapper.ShipCam.transform.position.z;
		obj.transform.localScale = full * Mathf.Lerp(1f, fromScale, d / Tic.UnitFromTic(growDistance));
	}
}
