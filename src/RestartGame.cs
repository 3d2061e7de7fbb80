using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Space goes back to the title screen.
/// </summary>
public class RestartGame : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SceneManager.LoadScene("TitleScreen", LoadSceneMode.Single);
        }
    }
}
