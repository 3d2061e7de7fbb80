/*
 * On space, resets the shared run timer and then loads the map scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialStart : MonoBehaviour {
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Timer.Reset();
            SceneManager.LoadScene("MapScene");
        }
    }
}
