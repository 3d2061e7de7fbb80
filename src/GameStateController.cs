/*
 * Holds one static game state, and raises a static event on each real change. The setter ignores a
 * repeat of the current value and any change once the state is Won or Lost, so the first ending
 * stays. Start resets the state to Playing directly, without raising the event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 public class GameStateController : MonoBehaviour {

    public enum State {
        Playing, Won, Lost
    };

    public delegate void GameStateMonitor(State newState);
    public static event GameStateMonitor OnGameStateChanged;

    private static State _curState;
    public static State CurrentState {
        get { return _curState; }
        set
        {
            if (_curState == value) {
                return;
            }
            
            if (_curState == State.Lost || _curState == State.Won) {
                return;
            }
            
            _curState = value;
            if (OnGameStateChanged != null) {
                OnGameStateChanged(_curState);
            }
        }
    }
    public static bool IsGameOver()
    {
        return CurrentState == State.Lost || CurrentState == State.Won;

    }

    void Start() {
        _curState = State.Playing;
    }
    
    void Update() {}

  
}
