using System;
using UnityEngine;

/// <summary>
/// A touch button on its collider, seen through cam. A touch that starts on the collider calls
/// DoIt, HoldIt each frame it is held and StopIt (then OnStopIt) on release, wherever the finger
/// is then; IdelIt runs on every untouched frame.
/// </summary>
public class IconInput : MonoBehaviour
{
	public exSprite sprite;
	public exSprite border;
	public Camera cam;
	[HideInInspector] public bool hited;
	[HideInInspector] public ShipInput.CastomInput input = new ShipInput.CastomInput();
	[HideInInspector] public Vector2 lastInputPosition;
	public float coldown;
	public float timer;

	public event Action OnStopIt;

	private int finger = -1;

	public virtual void Start()
	{
		if (cam == null) cam = Camera.mainCamera;
	}

	public virtual void Update()
	{
		if (hited)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.fingerId != finger) continue;
				input.Position = lastInputPosition = t.position;
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				{
					HoldIt();
					return;
				}
				break;
			}
			// Released (or the finger is gone): the release counts even off the button.
			hited = false;
			finger = -1;
			StopIt();
			if (OnStopIt != null) OnStopIt();
			return;
		}
		if (collider != null && cam != null)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				RaycastHit hit;
				if (t.phase != TouchPhase.Began || !collider.Raycast(cam.ScreenPointToRay(t.position), out hit, cam.farClipPlane)) continue;
				// A press within coldown seconds of the last one is not taken.
				if (GameGlodal.GameTime < timer + coldown) continue;
				timer = GameGlodal.GameTime;
				hited = true;
				finger = t.fingerId;
				input.StartPosition = input.Position = lastInputPosition = t.position;
				PlaySound();
				DoIt();
				return;
			}
		}
		IdelIt();
	}

	public virtual void PlaySound()
	{
		if (SoundKeeper.soundKeeper != null) SoundKeeper.soundKeeper.PlaySound("Hangar_PushButton", transform, 1f);
	}

	protected virtual void DoIt() { }
	protected virtual void HoldIt() { }
	protected virtual void StopIt() { }
	protected virtual void IdelIt() { }
}
