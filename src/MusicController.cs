/*
 * Keeps one instance alive across scene loads; any later copy destroys its own object in Awake and
 * never registers itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicController : MonoBehaviour {

    private static MusicController gInstance;

    void Awake() {

        if (gInstance != null && gInstance != this) {
            Destroy(gameObject);
            return;
        }

        gInstance = this;

        DontDestroyOnLoad(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
