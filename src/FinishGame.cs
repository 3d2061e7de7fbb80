/*
 * Ends the run when a Player-tagged collider enters. If the time does not qualify, or no dialog is
 * tagged, it loads the ending scene at once. Otherwise it shows the dialog with the time and loads
 * the scene only after a non-blank name is submitted. Start subscribes to the dialog so that
 * OnEnteredName can record the stored score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishGame : MonoBehaviour {

    public string EndGameLevel = "EndingScene";

    private float _score;
    
    void Start() {
        GameObject go = GameObject.FindGameObjectWithTag("HighScoreDialog");
        if (go == null) {
            return;
        }
        HighScoreDialogue dialog = go.GetComponent<HighScoreDialogue>();
        dialog.OnSubmitEvent += new HighScoreDialogue.OnSubmitDelegate(OnEnteredName);
    }

    // check if player hits the exit and load the next level at given scene
    void OnTriggerEnter2D(Collider2D col) {
        if (col.CompareTag("Player")) {
            EndGame();
        }
    }

    // Start a new level at a given scene :
    void EndGame() {
        // Stored here so that OnEnteredName, called later from the dialog, records this same time.
        _score = Timer.GetElapsed();
        
        if (!HighScoreTable.IsHighScore(_score)) {
            SceneManager.LoadScene(EndGameLevel);
            return;
        }
        
        GameObject go = GameObject.FindGameObjectWithTag("HighScoreDialog");
        if (go == null) {
            SceneManager.LoadScene(EndGameLevel);
            return;
        }
        
        HighScoreDialogue dialog = go.GetComponent<HighScoreDialogue>();
        dialog.Show(_score);
    }
    
    private void OnEnteredName(HighScoreDialogue dialog, string name) {
        // Blank or missing names are ignored and the dialog stays open; the dialog raises submit
        // on every frame that Return is held.
        if (name == null || name.Trim().Equals(string.Empty)) {
            return;
        }
        
        name = name.Trim();
        HighScoreTable.AddHighScore(name, _score);
        dialog.Hide();
        SceneManager.LoadScene(EndGameLevel);
    }
}
