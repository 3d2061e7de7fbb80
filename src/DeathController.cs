/*
 * When the game state changes to Lost, adds a tombstone at this object's 2D position. It
 * subscribes in Start and removes the same stored delegate in OnDestroy.
 */
using UnityEngine;

public class DeathController : MonoBehaviour {
    
    private GameStateController.GameStateMonitor _gameStateMonitorDelegate;
    
    void Start () {
        _gameStateMonitorDelegate = OnGameStateChanged;
        GameStateController.OnGameStateChanged += _gameStateMonitorDelegate;
    }
    
    void OnDestroy() {
        GameStateController.OnGameStateChanged -= _gameStateMonitorDelegate;
    }
    
    protected void OnGameStateChanged(GameStateController.State state) {
        if (state == GameStateController.State.Lost) {
            Vector3 pos = transform.position;
            Tombstones.AddTombstone(new Vector2(pos.x, pos.y));
        }
    }
}
