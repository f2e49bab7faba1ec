using UnityEngine;

/// <summary>
/// A slider: dragging along it moves Output between minOutput and maxOutput (pixelRange pixels of
/// finger travel for the whole range).
/// </summary>
public class ScrollInput : IconInput
{
	public Vector2 minOutput = Vector2.zero;
	public Vector2 maxOutput = new Vector2(100, 0);
	public Vector2 pixelRange = new Vector2(300, 300);

	private Vector2 output;
	private Vector2 dragStart;

	public Vector2 Output { get { return output; } }

	public Vector2 StartOutput
	{
		set { output = Clamp(value); }
	}

	protected override void DoIt()
	{
		dragStart = output;
	}

	protected override void HoldIt()
	{
		Vector2 d = input.DeltPosition;
		output = Clamp(dragStart + new Vector2(d.x * (maxOutput.x - minOutput.x) / pixelRange.x, d.y * (maxOutput.y - minOutput.y) / pixelRange.y));
	}

	private Vector2 Clamp(Vector2 v)
	{
		return new Vector2(Mathf.Clamp(v.x, Mathf.Min(minOutput.x, maxOutput.x), Mathf.Max(minOutput.x, maxOutput.x)),
			Mathf.Clamp(v.y, Mathf.Min(minOutput.y, maxOutput.y), Mathf.Max(minOutput.y, maxOutput.y)));
	}
}
