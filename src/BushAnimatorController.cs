/*
 * Sets the Animator's "hidden" flag while a Player-tagged collider is inside this trigger, and
 * stops changing it once the game is won or lost.
 */
using UnityEngine;

public class BushAnimatorController : MonoBehaviour {

	private Animator _animator;

	void Start() {
		_animator = GetComponent<Animator>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (GameStateController.IsGameOver()) {
			return;
		}

		if (other.CompareTag("Player")) {
			_animator.SetBool("hidden", true);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (GameStateController.IsGameOver()) {
			return;
		}
		
		if (other.CompareTag("Player")) {
			_animator.SetBool("hidden", false);
		}
	}
}
