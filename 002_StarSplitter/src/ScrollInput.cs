using UnityEngine;

/// <summary>
/// A slider: dragging along it moves Output between minOutput and maxOutput (pixelRange pixels of
/// finger travel for the whole range) and the handle between handleMin and handleMax.
/// </summary>
public class ScrollInput : IconInput
{
	public Vector2 minOutput = Vector2.zero;
	public Vector2 maxOutput = new Vector2(100, 0);
	public Vector2 pixelRange = new Vector2(300, 300);
	public Transform handle;
	public Vector3 handleMin;
	public Vector3 handleMax;

	private Vector2 output;
	private Vector2 dragStart;

	public Vector2 Output { get { return output; } }

	public Vector2 StartOutput
	{
		set
		{
			output = Clamp(value);
			Place();
		}
	}

	protected override void DoIt()
	{
		dragStart = output;
	}

	protected override void HoldIt()
	{
		Vector2 d = input.DeltPosition;
		output = Clamp(dragStart + new Vector2(d.x * (maxOutput.x - minOutput.x) / pixelRange.x, d.y * (maxOutput.y - minOutput.y) / pixelRange.y));
		Place();
	}

	private Vector2 Clamp(Vector2 v)
	{
		return new Vector2(Mathf.Clamp(v.x, Mathf.Min(minOutput.x, maxOutput.x), Mathf.Max(minOutput.x, maxOutput.x)),
			Mathf.Clamp(v.y, Mathf.Min(minOutput.y, maxOutput.y), Mathf.Max(minOutput.y, maxOutput.y)));
	}

	private void Place()
	{
		if (handle == null) return;
		float fx = maxOutput.x != minOutput.x ? (output.x - minOutput.x) / (maxOutput.x - minOutput.x) : 0;
		float fy = maxOutput.y != minOutput.y ? (output.y - minOutput.y) / (maxOutput.y - minOutput.y) : 0;
		handle.localPosition = new Vector3(Mathf.Lerp(handleMin.x, handleMax.x, fx), Mathf.Lerp(handleMin.y, handleMax.y, fy), handleMin.z);
	}
}
