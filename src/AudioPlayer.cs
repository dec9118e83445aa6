using UnityEngine;

/// <summary>
/// Plays its songs one after another and tells each change with OnChangeSong.
/// </summary>
public class AudioPlayer : MonoBehaviour {
	public AudioSource audioSource;
	public AudioClip[] songs;

	private int current = -1;

	void Update() {
		if( songs.Length == 0 || audioSource.isPlaying ) {
			return;
		}

		current = (current + 1) % songs.Length;
		audioSource.clip = songs[current];
		audioSource.Play();
		EventManager.OnChangeSong.Invoke(audioSource.clip);
	}
}
