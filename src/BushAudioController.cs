/*
 * Plays a random clip from the enter or exit list through the attached AudioSource when a
 * Player-tagged collider enters or leaves this trigger.
 */
using UnityEngine;

public class BushAudioController : MonoBehaviour {

	public AudioClip[] enterSounds = new AudioClip[3];

	public AudioClip[] exitSounds = new AudioClip[3];

	private AudioSource _source;

	void Start() {
		_source = GetComponent<AudioSource>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			RandomAudio.Play(_source, enterSounds);
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			RandomAudio.Play(_source, exitSounds);
		}
	}
}
