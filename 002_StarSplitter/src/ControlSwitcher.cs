/*
 * Turns taps on two IconInput buttons into the static ControlSwitched event: true for
 * accelerometer, false for joystick.
 */
using UnityEngine;

public sealed class ControlSwitcher : MonoBehaviour
{
	public IconInput joystickButton;
	public IconInput accelerometerButton;

	/// <summary>
	/// Static, so listeners subscribe without a reference to a switcher; they outlive this object
	/// and must unsubscribe themselves.
	/// </summary>
	public static event System.Action<bool> ControlSwitched;

	// Use this for initialization
	void Start()
	{
		if (joystickButton != null)
		{
			joystickButton.OnStopIt += OnJoystick;
		}
		if (accelerometerButton != null)
		{
			accelerometerButton.OnStopIt += OnAccelerometer;
		}
	}

	void OnJoystick()
	{
		OnSelectControl(false);
	}

	//0 = joystick, 1 = accelerometer
	void OnAccelerometer()
	{
		OnSelectControl(true);
	}
	void OnSelectControl(bool isAccelerometer)
	{
		if (ControlSwitched != null)
			ControlSwitched(isAccelerometer);
	}

	/// <summary>
	/// Unhooks only the button handlers; the static event keeps its listeners.
	/// </summary>
	void OnDestroy()
	{
		if (joystickButton != null)
		{
			joystickButton.OnStopIt -= OnJoystick;
		}
		if (accelerometerButton != null)
		{
			accelerometerButton.OnStopIt -= OnAccelerometer;
		}
	}
}
