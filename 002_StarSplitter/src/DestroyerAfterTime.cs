/*
 * Destroys its object time seconds after Start; when autodestract is set, it instead only stops
 * the legacy particle emitter after that delay and keeps the object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("DorleVel/Destroyer/AfterTime")]
public class DestroyerAfterTime : MonoBehaviour
{
	public bool autodestract = false;
	public float time;
	
	void Start()
	{
		if (!autodestract) {
			Destroy(this.gameObject, time);
		} else {
			StartCoroutine(StoPaticles (time));
		}
	}

	IEnumerator StoPaticles(float t)
	{
		yield return new WaitForSeconds(t);
		if (this.particleEmitter != null)
		{
			this.particleEmitter.emit = false;
		}
	}
}
