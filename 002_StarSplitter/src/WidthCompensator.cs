using UnityEngine;

/// <summary>
/// Fits a spawned object to the width (difficulty) it was given: its scale goes from minScale at
/// minWidth to maxScale at maxWidth; then its damager starts.
/// </summary>
public class WidthCompensator : MonoBehaviour
{
	public float width;
	public float minWidth;
	public float maxWidth;
	public float startTicZ;
	public float endTicZ;
	public GameDamager damager;
	public float minScale = 1f;
	public float maxScale = 1f;

	public virtual void Ini()
	{
		float k = maxWidth > minWidth ? Mathf.InverseLerp(minWidth, maxWidth, width) : 1f;
		transform.localScale = transform.localScale * Mathf.Lerp(minScale, maxScale, k);
		if (damager != null)
			damager.Ini();
	}
}
