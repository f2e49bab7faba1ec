using UnityEngine;

/// <summary>
/// The throttle: zoom (0..1) follows the speed control; speed multiplies the world's pace.
/// </summary>
public class Zoomer : MonoBehaviour
{
	public static float zoom = 0.5f;
	public static float speed = 1f;
	public static float minZooming = 0.2f;
	public static float maxZooming = 1f;

	public SpeedControler speedControler;
	public float startZoom = 0.5f;
	/// <summary>Zoom change a second per unit of the control's output.</summary>
	public float throttle = 3f;

	void Awake()
	{
		zoom = startZoom;
		speed = 1f;
	}

	void Update()
	{
		if (GameGlodal.Pause || speedControler == null)
			return;
		zoom = Mathf.Clamp(zoom + speedControler.Output.y * throttle * Time.deltaTime, minZooming, maxZooming);
	}
}
