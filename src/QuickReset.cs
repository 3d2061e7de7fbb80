using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape at any moment goes back to the title screen.
/// </summary>
public class QuickReset : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
            SceneManager.LoadScene("TitleScreen", LoadSceneMode.Single);
        }
	}
}
