/*
 * Plays one randomly chosen clip through the given source, scaling its volume by 0.5 to 1 and
 * setting the pitch between 0.9 and 1.1.
 */
using UnityEngine;

public class RandomAudio {

    private const float VOL_LOW_RANGE = 0.5f;
    private const float VOL_HIGH_RANGE = 1.0f;
    private const float PITCH_LOW = 0.9f;
    private const float PITCH_HIGH = 1.1f;

    public static void Play( AudioSource source, AudioClip[] sounds ) {

        float vol = Random.Range(VOL_LOW_RANGE, VOL_HIGH_RANGE);
        float pitch = Random.Range(PITCH_LOW, PITCH_HIGH);

        source.pitch = pitch;
        // The integer overload of Random.Range excludes its maximum, so the index stays in bounds.
        // The chosen pitch stays on the source afterwards.
        source.PlayOneShot(sounds[Random.Range(0, sounds.Length)], source.volume * vol);
    }

}
