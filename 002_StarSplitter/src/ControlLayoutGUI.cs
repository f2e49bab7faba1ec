/*
 * Lays out the flight controls for accelerometer or joystick steering: each listed element's input
 * child moves to that mode's local offset, the joystick is active only in joystick mode, and the
 * rocket pivot anchors bottom-left or bottom-right. On a first flight (IsFirstFlight missing or 1)
 * the layout waits for ControlSwitcher.ControlSwitched; otherwise Start applies the saved
 * ControlState once, and a missing ControlState counts as accelerometer.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ControlLayoutGUI : MonoBehaviour
{
	public enum ElementType
	{
		Droids,
		Laser,
		Rockets,
		Speed,
	}

	[System.Serializable]
	public class ControlGUIElement
	{
		public ElementType elementType;
		public GameObject element;
		public Vector3 accelerometerOffset;
		public Vector3 joystickOffset;
	}

	public GameObject joystickObject;
	public GameObject rocketPivot;

	public List<ControlGUIElement> pivotElements;

	void RearrangeElements(bool isAccel)
	{
		foreach (var item in pivotElements)
		{
			GameObject objToMove = null;
			// Each case looks for its input component inside the element; if the element or the
			// component is missing, objToMove stays null and the item is skipped.
			switch (item.elementType)
			{
				case ElementType.Droids:
					if (item.element != null)
					{
						ShotInputDroidPlacer shotInput = item.element.GetComponentInChildren<ShotInputDroidPlacer>();
						if (shotInput != null)
						{
							objToMove = shotInput.gameObject;
						}
					}
					break;
				case ElementType.Laser:
					if (item.element != null)
					{
						ShotInputLaser shotInput = item.element.GetComponentInChildren<ShotInputLaser>();
						if (shotInput != null)
						{
							objToMove = shotInput.gameObject;
						}
					}
					break;
				case ElementType.Rockets:
					if (item.element != null)
					{
						ShotInputRocket shotInput = item.element.GetComponentInChildren<ShotInputRocket>();
						if (shotInput != null)
						{
							// Rocket input also gets UpdateCounter called on every rearrangement.
							shotInput.UpdateCounter();
							objToMove = shotInput.gameObject;
						}
					}
					break;
					case ElementType.Speed:
					if (item.element != null)
					{
						ScrollInput scroll = item.element.GetComponentInChildren<ScrollInput>();
						if (scroll != null)
						{
							objToMove = scroll.gameObject;
						}
					}

					break;
			}

			if (objToMove != null)
				objToMove.gameObject.transform.localPosition = isAccel ? item.accelerometerOffset : item.joystickOffset;
		}

		if (joystickObject != null)
			joystickObject.SetActiveRecursively(!isAccel);

		if (rocketPivot != null)
		{
			exScreenPosition screen = rocketPivot.GetComponent<exScreenPosition>();
			if (screen != null)
			{
				screen.anchor = isAccel ? exPlane.Anchor.BotLeft : exPlane.Anchor.BotRight;
			}
		}
	}

	void Start()
	{
		if (PlayerPrefs.GetInt("IsFirstFlight", 1) == 1)
		{
			// The handler stays subscribed until OnDestroy, so every later switch lays the
			// controls out again.
			ControlSwitcher.ControlSwitched += RearrangeElements;
		}
		else
		{
			bool isAccel = PlayerPrefs.GetInt("ControlState", 1) == 1;

			RearrangeElements(isAccel);
		}
	}

	void OnDestroy()
	{
		ControlSwitcher.ControlSwitched -= RearrangeElements;
	}
}
