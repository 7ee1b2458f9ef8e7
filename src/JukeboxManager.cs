using UnityEngine;

/// <summary>
/// Receives the PlaySong message and plays the clip of that name on this object's AudioSource.
/// </summary>
public class JukeboxManager : MonoBehaviour {

	public AudioClip[] songs;

	public void PlaySong (string songName) {
		foreach (AudioClip song in songs) {
			if (song.name == songName) {
				audio.clip = song;
				audio.Play();
				return;
			}
		}
	}
}
