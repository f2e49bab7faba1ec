using UnityEngine;

/// <summary>
/// The black hole's swirl: turns once started.
/// </summary>
public class TwirlHole : MonoBehaviour
{
	public float speed = 180f;
	bool twirl;

	public void Ini()
	{
		twirl = true;
	}

	void Update()
	{
		if (twirl && !GameGlodal.Pause)
			transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
	}
}
