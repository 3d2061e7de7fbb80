using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene named in SceneLevel when the player touches this trigger.
/// </summary>
public class ExitLevel : MonoBehaviour {

	// Public variables
	public string SceneLevel;

	// check if player hits the exit and load the next level at given scene
	void OnTriggerEnter2D(Collider2D col)
	{
        if (col.CompareTag("Player")) {
            EndGame();
        }
    }
	
	// Start a new level at a given scene :
	void EndGame()
	{
		SceneManager.LoadScene(SceneLevel);
	}
}
