using UnityEngine;

/// <summary>
/// Hides the sprite while inside a Bush trigger and broadcasts enter and leave changes.
/// </summary>
public class StealthController : MonoBehaviour {

    public delegate void HidingMonitor( GameObject player, bool hiding );

    //
    // Event is called any time the player triggers a state change. Not when they're continuously hiding.
    //
    public static event HidingMonitor OnHidingStateChangedEvent;

    SpriteRenderer _sprite;
    int _bushes;

	// Use this for initialization
	void Start () {
        _sprite = GetComponent<SpriteRenderer>();
	}

    void OnTriggerEnter2D(Collider2D other)
    {

        // Prevent event occurring when game is over.
        if ( GameStateController.IsGameOver() ) {
            return;
        }

        // Make sure our object is a bush.
        if (other.CompareTag("Bush"))
        {
            // Hide.
            _sprite.enabled = false;
            _bushes++;

            if ( OnHidingStateChangedEvent != null ) {
                OnHidingStateChangedEvent( gameObject, true );
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {

        // Prevent event occurring when game is over.
        if ( GameStateController.IsGameOver() ) {
            return;
        }

        // Make sure our object is a bush, and the last one we are in.
        if (other.CompareTag("Bush") && --_bushes == 0)
        {
            // Show.
            _sprite.enabled = true;

            if ( OnHidingStateChangedEvent != null ) {
                OnHidingStateChangedEvent( gameObject, false );
            }
        }
    }
}
