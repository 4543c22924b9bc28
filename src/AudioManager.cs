/*
 * Plays effect clips loaded from Sound/ when the save's efm flag is on; Instance is the last
 * AudioManager woken.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager Instance;
	public AudioSource efmSource;

	private void Awake() {
		Instance = this;
	}

	//音效，关闭音效时不播放
	public void PlayEfm(string name) {
		if (GameManager.data.efm) {
			efmSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
		}
	}
}
