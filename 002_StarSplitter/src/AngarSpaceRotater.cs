/*
 * Spins the object from a random orientation at a random per-axis rate, at most maxSpeed degrees
 * per second on each axis.
 */
using UnityEngine;

public class AngarSpaceRotater : MonoBehaviour
{
	public float maxSpeed;
	private Vector3 velosity;

	void Start()
	{
		this.transform.rotation = Random.rotation;
		velosity = new Vector3(Random.Range(-maxSpeed, maxSpeed), Random.Range(-maxSpeed, maxSpeed), Random.Range(-maxSpeed, maxSpeed));
	}

	void Update()
	{
		transform.Rotate(velosity * Time.deltaTime);
	}
}
