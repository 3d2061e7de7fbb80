/*
 * Loads the main level scene as soon as space is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour {

    void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) SceneManager.LoadScene("LevelMain");
    }
}
