using UnityEngine;

/// <summary>
/// Quits the application while Escape is held.
/// </summary>
public class ExitGame : MonoBehaviour {
	// Use this for initialization
	private void Start() {
	}

	// Update is called once per frame
	private void Update() {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
