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

            if ( OnHidingStateChangedEvent != null ) {
                // Overlapping bushes each send their own enter and exit, so leaving one can report
                // not hidden while still inside another.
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

        // Make sure our object is a bush.
        if (other.CompareTag("Bush"))
        {
            // Show.
            _sprite.enabled = true;

            if ( OnHidingStateChangedEvent != null ) {
                OnHidingStateChangedEvent( gameObject, false );
            }
        }
    }
}
