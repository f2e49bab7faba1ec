/*
 * Moves an element between two viewport positions with one named iTween value tween that runs in
 * unscaled time. Each move starts from the element's current screen position, so a move started
 * mid-way continues from there. Place maps the tween's 0..1 onto that path and writes both any
 * exViewportPosition and the world position.
 */
using UnityEngine;

/// <summary>
/// Slides a GUI element between its hidden and shown viewport positions (0..1 of the screen, as
/// seen through cam); a hidden element sits off screen.
/// </summary>
public class IconShower : MonoBehaviour
{
	public Vector2 showPos;
	public Vector2 hidePos;
	public float time = 0.5f;
	public Camera cam;

	private Vector2 from;
	private Vector2 to;

	public void Show() { Show(0); }

	/// <summary>A negative delay counts as none.</summary>
	public void Show(float delay) { Move(showPos, delay, null); }

	public void Hide() { Move(hidePos, 0, null); }

	public void HideAndDestroy() { Move(hidePos, 0, "DestroyIt"); }

	private Camera View
	{
		get
		{
			if (cam == null) cam = Camera.mainCamera;
			return cam;
		}
	}

	private void Move(Vector2 target, float delay, string oncomplete)
	{
		// Only one move runs at a time, so the previous one is stopped by name.
		iTween.StopByName(gameObject, "IconShower");
		Vector3 s = View != null ? View.WorldToScreenPoint(transform.position) : Vector3.zero;
		from = new Vector2(s.x / Screen.width, s.y / Screen.height);
		to = target;
		var hash = iTween.Hash("name", "IconShower", "from", 0f, "to", 1f, "time", time, "delay", Mathf.Max(0f, delay),
			"onupdate", "Place", "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.none, "ignoretimescale", true);
		if (oncomplete != null) hash.Add("oncomplete", oncomplete);
		iTween.ValueTo(gameObject, hash);
	}

	private void Place(float f)
	{
		// f is already eased by the tween; going from (0.2, 0.5) to (0.8, 0.5), f = 0.5 gives
		// (0.5, 0.5).
		Vector2 v = from + (to - from) * f;
		var viewport = GetComponent<exViewportPosition>();
		if (viewport != null)
		{
			viewport.x = v.x;
			viewport.y = v.y;
		}
		if (View == null) return;
		float depth = View.WorldToScreenPoint(transform.position).z;
		transform.position = View.ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, depth));
	}

	private void DestroyIt()
	{
		Destroy(gameObject);
	}
}
