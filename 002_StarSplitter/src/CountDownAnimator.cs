/*
 * Maps a 0..1 countdown value onto a chain of sprite animations, treated as one long strip of
 * frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountDownAnimator : MonoBehaviour
{

	[System.Serializable]
	public class Part
	{
		public exSpriteAnimation anim;
		public string animName = string.Empty;
		public int frames = 1;
	}

	public List<Part> parts;

	[SerializeField]
	float countDown = 1;

	public float CountDown
	{
		get
		{
			return Mathf.Clamp01(countDown);
		}
		set
		{
			countDown = Mathf.Clamp01(value);

			// Adjacent parts share a boundary frame, so each part adds frames - 1. E.g. parts of 5
			// and 3 frames give total 6; a value of 0.5 gives frame 3, so the first part shows
			// frame 3 and the second clamps -1 to 0.
			int total = 0;
			foreach (Part p in parts)
			{
				total += (p.frames - 1);
			}

			int currentFrame = Mathf.FloorToInt(countDown * total);

			int partStartFrame = 0;
			foreach (Part p in parts)
			{
				p.anim.SetFrame(p.animName, Mathf.Clamp(currentFrame - partStartFrame, 0, p.frames - 1));

				partStartFrame += (p.frames - 1);
			}
		}
	}

	void Start()
	{
		CountDown = countDown;
	}
}
