using System.Collections;
using UnityEngine;

/// <summary>
/// Scales an object over unpaused time (StartScale, then done), or to a point between two scales.
/// </summary>
public class ScaleObject : MonoBehaviour
{
	public void StartScale(GameObject obj, float time, Vector3 target, float delta, System.Action done)
	{
		StartCoroutine(Scaling(obj, time, target, delta, done));
	}

	IEnumerator Scaling(GameObject obj, float time, Vector3 target, float delta, System.Action done)
	{
		Vector3 from = obj.transform.localScale;
		float t = 0;
		while (t < time && obj != null)
		{
			yield return null;
			if (!GameGlodal.Pause)
				t += Time.deltaTime;
			ScaleByValue(obj, t / time, from, target, delta);
		}
		if (obj != null)
			obj.transform.localScale = target;
		if (done != null)
			done();
	}

	/// <summary>Sets the scale at t (0 from, 1 to); changes smaller than delta wait.</summary>
	public void ScaleByValue(GameObject obj, float t, Vector3 from, Vector3 to, float delta)
	{
		if (obj == null)
			return;
		Vector3 s = Vector3.Lerp(from, to, t);
		if ((s - obj.transform.localScale).magnitude >= delta || t >= 1f)
			obj.transform.localScale = s;
	}
}
