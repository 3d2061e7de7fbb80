/*
 * Shows the game-over panel a set delay after the game state becomes Lost. While the panel is
 * visible, Space reloads the current scene and restores the song to full volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScreenController : MonoBehaviour {

    public GameObject gameOverPanel;
    public float delay = 2;

    private GameStateController.GameStateMonitor _gameStateMonitor;

    void Start () {
        _gameStateMonitor = OnGameStateChanged;
        GameStateController.OnGameStateChanged += _gameStateMonitor;
    }
    
    void Update () {
        if (gameOverPanel.activeInHierarchy && Input.GetKeyDown(KeyCode.Space)) {
            int index = SceneManager.GetActiveScene().buildIndex;
			SceneManager.LoadScene(index, LoadSceneMode.Single);
			MusicPlayer.SetSongVolume(1.0f);
        }
    }
    
    void OnDestroy() {
        GameStateController.OnGameStateChanged -= _gameStateMonitor;
    }

    protected void OnGameStateChanged(GameStateController.State state) {
        if (state == GameStateController.State.Lost) {
            // Invoke calls Show by its string name after delay seconds, so renaming Show would
            // stop the panel from appearing.
            Invoke("Show", delay);
        }
    }
    
    public void Show() {
        gameOverPanel.SetActive(true);
    }
}
