/*
 * Hides this object's sprite while it overlaps a Bush-tagged trigger, and on each such enter and
 * exit raises a static event with this object and the new hiding state.
 */
using UnityEngine;

public class BushScript : MonoBehaviour {

	/// <summary>
	/// Because the event is static, one subscription receives notices from every instance of this
	/// script.
	/// </summary>
	public delegate void HidingMonitor(GameObject player, bool hiding);
	public static event HidingMonitor OnHidingStateChangedEvent;

	private SpriteRenderer _sprite;

	void Start() {
		_sprite = GetComponent<SpriteRenderer>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Bush")) {
			_sprite.enabled = false;
			if (OnHidingStateChangedEvent != null) {
				OnHidingStateChangedEvent(gameObject, true);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Bush")) {
			_sprite.enabled = true;
			if (OnHidingStateChangedEvent != null) {
				OnHidingStateChangedEvent(gameObject, false);
			}
		}
	}
}
