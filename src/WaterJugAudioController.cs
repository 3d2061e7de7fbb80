using UnityEngine;

/// <summary>
/// Plays a random drink sound when a Water trigger is entered.
/// </summary>
public class WaterJugAudioController : MonoBehaviour {

    public AudioClip[] consumeSounds = new AudioClip[3];
    private AudioSource _source;

    void Start() {
        _source = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Make sure our object is a jug of water.
        if (other.CompareTag("Water")) {
            RandomAudio.Play( _source, consumeSounds );
        }
    }
}
