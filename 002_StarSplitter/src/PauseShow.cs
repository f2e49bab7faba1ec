/*
 * Drives the pause menu. Show reads the saved control mode to choose whether calibration is
 * offered and which sensitivity preference feeds the slider. Hide tears the menu down, unpauses
 * the game and raises SensitivityChanged so listeners can reread the value. Start creates the
 * mission system the exit handler uses.
 */
using UnityEngine;
using System.Collections;

public class PauseShow : MonoBehaviour
{
	public IconShower[] PauseGui;
	public IconShower calibrationButton;
	public LoadLevelInput exitButton;
	
	public string accelSensePreference;
	public string joystickSensePreference;
	public ScrollInput sensitivityBar;
	
	MissionSpowner missionSystem;
	Player player;
	
	bool isAccelerometer;
	
	public static event System.Action SensitivityChanged;
	
	public PauseInput PauseInput { get; set; }
	
	private void Start()
	{
		player = Mapper.mapper.player;
		if(exitButton != null)
		{
			exitButton.OnStopIt += OnExitButton;
		}
		missionSystem = new MissionSpowner(player);
	}
	
	void OnExitButton ()
	{
		Player.Mission mission = null;
		// Ends missions until none is reported complete; the loop stops only if EndMission makes
		// each mission drop out of GetCompliteMission.
		while((mission = missionSystem.GetCompliteMission()) != null)
		{
			missionSystem.EndMission(mission);
		}
	}
	
	private void OnDestroy()
	{
		if(exitButton != null)
		{
			exitButton.OnStopIt -= OnExitButton;
		}
	}
	
    public GameObject Shadowing {get;set;}

    public void Show()
    {
        if (PauseGui == null)
            return;
		
		// ControlState defaults to 1, so with no saved value the accelerometer mode and its
		// calibration button are used.
		isAccelerometer = (PlayerPrefs.GetInt("ControlState", 1) == 1);
		if(calibrationButton != null)
		{
			calibrationButton.gameObject.SetActiveRecursively(isAccelerometer);
		}
		
        foreach (IconShower shower in PauseGui)
        {
            shower.Show(1);
        }
		
		if(sensitivityBar != null)
		{
			// Only x carries the value, and a missing preference starts the slider at 50.
			var startVector = new Vector2((isAccelerometer ? PlayerPrefs.GetFloat(accelSensePreference, 50) : PlayerPrefs.GetFloat(joystickSensePreference, 50)),0);
			sensitivityBar.StartOutput = startVector;
			sensitivityBar.OnStopIt += OnSensitivityChange;
		}
    }
	
	private void OnSensitivityChange()
	{
		if(isAccelerometer)
			PlayerPrefs.SetFloat(accelSensePreference, sensitivityBar.Output.x);
		else
			PlayerPrefs.SetFloat(joystickSensePreference, sensitivityBar.Output.x);
	}

    public void Hide()
    {
        if (PauseGui == null)
            return;

        foreach (IconShower shower in PauseGui)
        {
            shower.HideAndDestroy();
        }
		
		// This whole object is destroyed 1.2 seconds later, after the steps below have already
		// run.
		StartCoroutine(WaitAndDestroyPrefab(1.2f));
		
        if (Shadowing != null)
            DestroyImmediate(Shadowing);
		
		if(PauseInput != null)
			PauseInput.Show = true;
        GameGlodal.Pause = false;
		
		if(SensitivityChanged != null)
			SensitivityChanged();
    }
	
	private IEnumerator WaitAndDestroyPrefab(float time)
	{
		yield return new WaitForSeconds(time);
		
		DestroyImmediate(gameObject);
	}
}
