/*
 * Keeps one timer alive across scene loads that adds up frame time. The static accessors return 0
 * or do nothing when no instance exists.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

    private static Timer gInstance;
    private float _elapsed;

    public static float GetElapsed() {
        if (gInstance != null) {
            return gInstance._elapsed;
        }
        return 0.0f;
    }

    public static void Reset() {
        if (gInstance != null) {
            gInstance._elapsed = 0.0f;
        }
    }

    void Awake() {

        if (gInstance != null && gInstance != this) {
            Destroy(gameObject);
        } else {
            gInstance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Update () {
        // Time accumulates on every frame, whatever the scene or game state; only Reset sets it
        // back to zero.
        _elapsed += Time.deltaTime;
	}
}
