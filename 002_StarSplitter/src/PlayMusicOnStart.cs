/*
 * Starts the configured music through the shared SoundKeeper when the object starts.
 */
using UnityEngine;

public class PlayMusicOnStart : MonoBehaviour {
	public string music;
	void Start () {
		SoundKeeper.soundKeeper.PlayMusic(music, 0.3f, 1);
	}
}
