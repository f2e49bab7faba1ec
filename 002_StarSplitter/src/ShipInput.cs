using UnityEngine;

/// <summary>
/// Steers the ship across the screen plane, by tilt or by the on-screen stick as ControlState says
/// (1 tilt, 0 joystick); also holds the control and sound settings the menus change.
/// </summary>
public class ShipInput : MonoBehaviour
{
	public enum AccelerometrType
	{
		Inet,
		Absolute
	}

	public static AccelerometrType AccelType = AccelerometrType.Inet;
	public static bool MusicState = true;
	public static bool SoundsState = true;

	/// <summary>
	/// A pointer: where it is and how far it moved from where it started.
	/// </summary>
	public class CastomInput
	{
		public Vector2 StartPosition;
		Vector2 position;

		public CastomInput() { }

		public virtual Vector2 Position { get { return position; } set { position = value; } }

		public virtual Vector2 DeltPosition { get { return Position - StartPosition; } }

		/// <summary>Position kept deadZone pixels inside the screen edges.</summary>
		public Vector2 ClampPosition(float deadZone)
		{
			Vector2 p = Position;
			return new Vector2(Mathf.Clamp(p.x, deadZone, Screen.width - deadZone), Mathf.Clamp(p.y, deadZone, Screen.height - deadZone));
		}
	}

	/// <summary>
	/// The device tilt: Position is the accelerometer's x/y, DeltPosition its offset from
	/// StartPosition.
	/// </summary>
	public class AccelerometrCastomInput : CastomInput
	{
		public AccelerometrCastomInput() { }

		public override Vector2 Position
		{
			get { return new Vector2(Input.acceleration.x, Input.acceleration.y); }
			set { }
		}
	}

	public JoystickInput joystick;
	/// <summary>The ship moved; the current ship when not set.</summary>
	public Transform ship;
	public string accelSensePreference = "AccelerometrSense";
	/// <summary>Units a second at full tilt, and per unit of stick output.</summary>
	public float tiltSpeed = 300f;
	public float joystickSpeed = 2000f;
	public float minSens = 0.5f;
	public float maxSens = 2f;
	public Vector2 bounds = new Vector2(300, 200);

	AccelerometrCastomInput accel = new AccelerometrCastomInput();
	bool isAccelerometer;
	float sense;

	void Start()
	{
		if (ship == null && Mapper.mapper != null && Mapper.mapper.curShip != null)
			ship = Mapper.mapper.curShip.transform;
		isAccelerometer = PlayerPrefs.GetInt("ControlState", 1) == 1;
		// As ControlLayoutGUI: the switcher is followed on the first flight only.
		if (PlayerPrefs.GetInt("IsFirstFlight", 1) == 1)
			ControlSwitcher.ControlSwitched += OnControlSwitched;
		PauseShow.SensitivityChanged += UpdateSense;
		UpdateSense();
	}

	void OnDestroy()
	{
		ControlSwitcher.ControlSwitched -= OnControlSwitched;
		PauseShow.SensitivityChanged -= UpdateSense;
	}

	void UpdateSense()
	{
		sense = Mathf.Lerp(minSens, maxSens, PlayerPrefs.GetFloat(accelSensePreference, 50f) * 0.01f);
	}

	/// <summary>The first-flight choice is kept as the control mode.</summary>
	void OnControlSwitched(bool accelerometer)
	{
		isAccelerometer = accelerometer;
		PlayerPrefs.SetInt("ControlState", accelerometer ? 1 : 0);
		PlayerPrefs.SetInt("IsFirstFlight", 0);
	}

	void Update()
	{
		if (GameGlodal.Pause || ship == null)
			return;
		// The stick's Output points from the finger to the centre, so the ship goes against it.
		Vector2 v = isAccelerometer ? accel.DeltPosition * tiltSpeed * sense
			: (joystick != null ? -joystick.Output * joystickSpeed : Vector2.zero);
		Vector3 p = ship.localPosition + (Vector3)(v * Time.deltaTime);
		ship.localPosition = new Vector3(Mathf.Clamp(p.x, -bounds.x, bounds.x), Mathf.Clamp(p.y, -bounds.y, bounds.y), p.z);
	}
}
