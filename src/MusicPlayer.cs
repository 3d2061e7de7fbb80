/*
 * Plays one persistent background track and fades its volume. The static methods forward to the
 * single instance and do nothing when there is none. Each scene's copy hands its initSong to the
 * surviving instance and then destroys itself. Fade calls only set a target state, and Update then
 * steps the volume once per frame.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

    public AudioClip initSong;
    public float fadeTime = 1.0f;

    private static MusicPlayer gInstance;
    private AudioSource _source;
    private Action _action;

    private enum Action {

        None,
        FadeIn,
        FadeOut
    }

    public static MusicPlayer instance {

        get {
            return gInstance;
        }
        
    }

    public static void PlaySong( AudioClip song ) {

        if ( gInstance != null ) {
            gInstance.Play( song );
        }
    }

    public static void FadeInSong() {

        if ( gInstance != null ) {
            gInstance.FadeIn();
        }
    }

    public static void FadeOutSong() {

        if ( gInstance != null ) {
            gInstance.FadeOut();
        }
    }

    public static void SetSongVolume( float volume ) {

        if ( gInstance != null ) {
            // The fade is cancelled first; otherwise the next Update would keep moving the volume
            // away from the value set here.
            gInstance.StopFade();
            gInstance.SetVolume( volume );
        }
    }
        

    public static void RestartSong() {

        if ( gInstance != null ) {
            gInstance.Restart();
        }
    }

    public static void StopSong() {

        if ( gInstance != null ) {
            gInstance.Stop();
        }
    }

    void Awake() {

        _source = GetComponent<AudioSource>();

        if ( gInstance != null && gInstance != this ) {
            Destroy( gameObject );
            // The duplicate's initSong is given to the survivor, so a new scene can change the
            // track. Play returns early for a clip with the same name, so an unchanged song keeps
            // playing without a restart.
            gInstance.Play( initSong );
            return;
        }

        gInstance = this;
            Play( initSong );

        DontDestroyOnLoad( gameObject );
    }

    // Use this for initialization
    void Start () {

        // Make sure fade can't be a negative value.
        if ( fadeTime < 0.0f ) {
            Debug.LogWarning( "Invalid fade time specified! Being set to 0.0s." );
            // A negative fade time would make the per-frame step below change sign, so it is
            // clamped to zero, which makes each fade finish in one frame.
            fadeTime = 0.0f;
        }
	}
	
	// Update is called once per frame
	void Update () {

        switch ( _action ) {

            case Action.FadeOut:

                // The volume moves by deltaTime / fadeTime each frame, so with a fadeTime of 1.0 a
                // full fade from 1 to 0 takes about one second.
                _source.volume = Mathf.Max( 0, _source.volume - ( Time.deltaTime / fadeTime ) );

                if ( _source.volume <= 0 ) {
                    _action = Action.None;
                }

                break;

            case Action.FadeIn:

                _source.volume = Mathf.Min( 1, _source.volume + ( Time.deltaTime / fadeTime ) );

                if ( _source.volume >= 1 ) {
                    _action = Action.None;
                }

                break;

            default:
            case Action.None:
                break;
        }
	}

    public void Play( AudioClip song ) {

        // Check if the song is not the same as what is playing.
        if ( _source.clip != null && song.name == _source.clip.name ) {
            return;
        }

        if ( _source.isPlaying ) {
            _source.Stop();
            _source.clip = null;
        }

        _source.clip = song;
        _source.Play();
    }

    public void FadeOut() {
        // The fade always starts from full volume, whatever the current level is.
        _source.volume = 1;
        _action = Action.FadeOut;
    }

    public void FadeIn() {
        _source.volume = 0;
        _action = Action.FadeIn;
    }

    public void StopFade() {
        _action = Action.None;
    }

    public void SetVolume( float volume ) {
        _source.volume = volume;
    }

    public void Restart() {

        // Only a song that is already playing is restarted; a stopped source stays silent.
        if ( _source.isPlaying ) {
            _source.Stop();
            _source.Play();
        }
    }

    public void Stop() {
        _source.Stop();
    }
}
