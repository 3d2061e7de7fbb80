/*
 * Ends the game when a Player-tagged collider touches this enemy, unless the last
 * StealthController notice said the player is hiding. On contact it raises the static caught event
 * with this object and then sets the game state to Lost.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

    public delegate void OnCaughtListener(GameObject guard);
    public static event OnCaughtListener OnCaughtEvent;

    private StealthController.HidingMonitor _hidingMonitor;
    /// <summary>
    /// Starts false and holds the value from the most recent StealthController notice.
    /// </summary>
    private bool _isPlayerHiding = false;
	
	void Start () {
        _hidingMonitor = OnPlayerHidingStateChanged;
        StealthController.OnHidingStateChangedEvent += _hidingMonitor;
    }
    
    void OnDestroy () {
        StealthController.OnHidingStateChangedEvent -= _hidingMonitor;
    }
	
	void Update () {
	
	}
    
    void OnTriggerEnter2D(Collider2D other) {
        if (!_isPlayerHiding) {
            if (other.CompareTag("Player")) {
                if (OnCaughtEvent != null) {
                    OnCaughtEvent (gameObject);
                }
                
                // The event is raised before the state changes; GameStateController ignores the
                // new state if the game has already been won or lost.
                GameStateController.CurrentState = GameStateController.State.Lost;
            }
        }
    }

	protected void OnPlayerHidingStateChanged(GameObject player, bool hiding) {
		_isPlayerHiding = hiding;
	}
}
