/*
 * Toggles three settings from settings-screen buttons. Each button's release flips one value,
 * stores it in PlayerPrefs and redraws all three labels through Refresh. The sound and music flags
 * are loaded from PlayerPrefs in Awake and live in ShipInput's static fields; the control mode is
 * read from PlayerPrefs each time.
 */
using UnityEngine;

/// <summary>
/// The settings screen's switches: control mode ("ControlState", 1 tilt / 0 joystick), sounds and
/// music (ShipInput flags, kept as "SoundsState" / "MusicState").
/// </summary>
public class ChangeControlSettings : MonoBehaviour
{
	public IconInput controlButton;
	public IconInput soundButton;
	public IconInput musicButton;
	public exSpriteFont controlText;
	public exSpriteFont soundText;
	public exSpriteFont musicText;
	/// <summary>The screen's track, started as it starts it when music is switched on and none exists.</summary>
	public PlayMusicOnStart screenMusic;

	void Awake()
	{
		// A missing key reads as 1, so a first run has sounds and music on.
		ShipInput.SoundsState = PlayerPrefs.GetInt("SoundsState", 1) == 1;
		ShipInput.MusicState = PlayerPrefs.GetInt("MusicState", 1) == 1;
		if (controlButton != null) controlButton.OnStopIt += SwitchControl;
		if (soundButton != null) soundButton.OnStopIt += SwitchSound;
		if (musicButton != null) musicButton.OnStopIt += SwitchMusic;
	}

	public void Refresh()
	{
		if (controlText != null) controlText.text = PlayerPrefs.GetInt("ControlState", 1) == 1 ? "CONTROL: TILT" : "CONTROL: JOYSTICK";
		if (soundText != null) soundText.text = ShipInput.SoundsState ? "SOUND: ON" : "SOUND: OFF";
		if (musicText != null) musicText.text = ShipInput.MusicState ? "MUSIC: ON" : "MUSIC: OFF";
	}

	void SwitchControl()
	{
		// Stores 0 when the value is 1 and 1 otherwise; an unset key counts as 1, so the first
		// switch gives joystick.
		PlayerPrefs.SetInt("ControlState", PlayerPrefs.GetInt("ControlState", 1) == 1 ? 0 : 1);
		Refresh();
	}

	void SwitchSound()
	{
		ShipInput.SoundsState = !ShipInput.SoundsState;
		PlayerPrefs.SetInt("SoundsState", ShipInput.SoundsState ? 1 : 0);
		// Switching sounds off also stops the ambient sound that is already playing.
		if (!ShipInput.SoundsState && SoundKeeper.soundKeeper != null) SoundKeeper.soundKeeper.StopPlayingAmbient();
		Refresh();
	}

	void SwitchMusic()
	{
		ShipInput.MusicState = !ShipInput.MusicState;
		PlayerPrefs.SetInt("MusicState", ShipInput.MusicState ? 1 : 0);
		if (SoundKeeper.soundKeeper != null)
		{
			// Turning music on resumes the current track if one exists, or else starts the
			// screen's own track.
			if (!ShipInput.MusicState) SoundKeeper.soundKeeper.PauseMusic();
			else if (SoundKeeper.soundKeeper.music != null) SoundKeeper.soundKeeper.ResumeMusic();
			else if (screenMusic != null) SoundKeeper.soundKeeper.PlayMusic(screenMusic.music, 0.3f, 1);
		}
		Refresh();
	}
}
