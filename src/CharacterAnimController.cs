/*
 * Drives the Animator's Direction, Speed and Idle parameters from how far the transform moved
 * since the last frame. LateUpdate computes a smoothed velocity, turns it into an angle, and
 * SetAnimation maps that angle to one of four 90-degree sectors.
 */
using UnityEngine;

public class CharacterAnimController : MonoBehaviour {
	
	private Animator _animator;
	
	private Vector3 _lastPosition;
	private Vector3 _velocity;
	
	const float SPEED_SCALE = 7;
	
	const int DIRECTION_RIGHT = 1;
	const int DIRECTION_UP = 2;
	const int DIRECTION_LEFT = 3;
	const int DIRECTION_DOWN = 4;

	void Start () {
		_animator = GetComponent<Animator>();
		_lastPosition = transform.position;
	}
	
	void Update () {
		
	}
	
	void LateUpdate() {
		UpdateVelocity();
		
		// Atan2 gives degrees from -180 to 180; SetAnimation wraps them into 0..360, so -90
		// becomes 270, which is down.
		float angle = Mathf.Atan2(_velocity.y, _velocity.x) * Mathf.Rad2Deg;
	
		SetAnimation(_velocity.magnitude, angle);
	}
	
	// Calculate this instead of relying on velocity
	void UpdateVelocity() {
		Vector3 currentPosition = transform.position;
		
		Vector3 dist = currentPosition - _lastPosition;
		
		Vector3 delta = dist / Time.deltaTime;
		
		// Each frame moves 35% of the way toward the new measured velocity, so a sudden jump or
		// stop is damped over several frames.
		_velocity = Vector3.Lerp (_velocity, delta, .35f);
		
		_lastPosition = transform.position;
	}
	
	// Color bands for direction:  |\|/|/|\|
	void SetAnimation(float velocity, float rotation) {
		// Make sure we're between 0 and 360
		while (rotation >= 360) {
			rotation -= 360;
		}
		while (rotation < 0) {
			rotation += 360;
		}
	
		// Below 0.05 units per second, Direction keeps its last value and only Idle is set.
		bool idle = velocity <= 0.05f;
		if (velocity > 0.05f) {
			if ((rotation >= 0 && rotation <= 45) || (rotation > 315 && rotation <= 360)) {
				_animator.SetInteger("Direction", DIRECTION_RIGHT);
			
			} else if (rotation > 45 && rotation <= 135) {
				_animator.SetInteger("Direction", DIRECTION_UP);
			
			} else if (rotation > 135 && rotation <= 225) {
				_animator.SetInteger("Direction", DIRECTION_LEFT);
			
			} else if (rotation > 225 && rotation <= 315) {
				_animator.SetInteger("Direction", DIRECTION_DOWN);
			
			} else {
				print ("Rotation: " + rotation);
			}
		}
		
		// Speed is velocity divided by 7, clamped to 0.25..1; for example 3.5 gives 0.5, 1 gives
		// 0.25 and 10 gives 1.
		float speedAnim = Mathf.Max (0.25f, Mathf.Min(velocity / SPEED_SCALE, 1));
		_animator.SetFloat("Speed", speedAnim);
		
		_animator.SetBool("Idle", idle);
	}
}
