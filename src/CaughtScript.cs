/*
 * Reacts to the first catch report from any guard or enemy. It spawns the death object at this
 * position, facing the same Direction as this object's Animator, hides this object's renderer and
 * fades the song out. On the next Update it plays the caught sound after caughtSoundDelay seconds.
 * Both listeners are kept in fields so that OnDestroy removes the same delegates from the static
 * events.
 */
using UnityEngine;

public class CaughtScript : MonoBehaviour {

	public GameObject caughtDeathObject;
	public AudioClip caughtSound;
	public float caughtSoundDelay = 2.0f;
	
	private Animator _deathAnimator;
	private GuardController.OnCaughtListener _onGuardCaughtListener;

    private EnemyController.OnCaughtListener _onEnemyCaughtListener;

	/// <summary>
	/// Once set, later catch events are ignored, so repeated reports from several guards or enemies
	/// spawn only one death object.
	/// </summary>
	private bool _wasCaught = false;
	private bool _playCaughtSound = false;
	
	void Start () {
		_onGuardCaughtListener = OnCaught;
		GuardController.OnCaughtEvent += _onGuardCaughtListener;

        _onEnemyCaughtListener = OnCaught;
        EnemyController.OnCaughtEvent += _onEnemyCaughtListener;
    }
	
	void Update () {
		if (_playCaughtSound) {
			AudioSource source = GetComponent<AudioSource>();
			source.clip = caughtSound;
			source.PlayDelayed(caughtSoundDelay);
			_playCaughtSound = false;
		}
	}
	
	void OnDestroy() {
		GuardController.OnCaughtEvent -= _onGuardCaughtListener;
        EnemyController.OnCaughtEvent -= _onEnemyCaughtListener;
	}
	
	void OnCaught(GameObject guard) {
		if (_wasCaught) {
			return;
		}
	
		// Match the direction that the player was facing
		int direction = GetComponent<Animator>().GetInteger("Direction");
		
		// Create a death animation
		GameObject deathObject = GameObject.Instantiate(caughtDeathObject);
		deathObject.transform.position = gameObject.transform.position;
		
		// Hook up the animation to respond to the collision
		_deathAnimator = deathObject.GetComponent<Animator>();
		_deathAnimator.SetInteger("Direction", direction);
		
		// Turn off the original rendering of the player
		GetComponent<Renderer>().enabled = false;
		
		MusicPlayer.FadeOutSong();
		
		_wasCaught = true;
		_playCaughtSound = true;
	}
}
