using UnityEngine;

/// <summary>
/// Drains a water level each frame by time or distance travelled and ends the game with a death
/// object when it reaches zero.
/// </summary>
public class HydrationController : MonoBehaviour {

    /// <summary>
    /// Floor for the maximum so the ratio hydration / maxHydration never divides by zero.
    /// </summary>
    public const float MINIMUM_MAX_HYDRATION = 0.00001f;

    public AudioClip[] consumeSounds = new AudioClip[3];
    public GameObject dehydrationDeathObject;
    public AudioClip criticalSound;
    public float initMaxHydration = 100.0f;
    /// <summary>
    /// -1 is a sentinel meaning start full; any other negative value is clamped to 0.
    /// </summary>
    public float initHydration = -1.0f;
    /// <summary>
    /// Fraction of the maximum restored per jug, e.g. 0.5 with a max of 100 adds 50.
    /// </summary>
    public float waterJugHydration = 0.5f;
    /// <summary>
    /// With Mode.Time this is water lost per second, with Mode.Distance per world unit moved.
    /// </summary>
    public float consumpPerUnit = 1.0f;
    public Mode hydrationMode = Mode.Time;
    public bool consumeWhileHidden;
    
    private AudioSource _source;

    // Updated to determine how long you've gone distance-wise since last update.
    private Vector3 _lastPos;

    private float _hydration;
    private float _maxHydration;

    // Update hydration based on whether player is hidden or not.
    private bool _isPlayerHidden;

    // Delegate for detecting whether the player is hiding.
    private StealthController.HidingMonitor _hidingMonitorDelegate;

    // Delegate for detecting game state changes.
    private GameStateController.GameStateMonitor _gameStateMonitor;

    //
    // Monitor can be added onto to detect when hydration level changes for the player.
    //
    public delegate void HydrationLevelMonitor(float hydration, float maxHydration);
    /// <summary>
    /// Fired on every hydration or maximum change with both values, so listeners can compute a fill
    /// ratio.
    /// </summary>
    public static event HydrationLevelMonitor OnHydrationLevelChanged;

    public enum Mode {
        Distance,
        Time
    }

    // Use this for initialization
    void Start () {

        _hidingMonitorDelegate = new StealthController.HidingMonitor( OnPlayerHideStateChanged );
        _gameStateMonitor = new GameStateController.GameStateMonitor( OnGameStateChanged );

        StealthController.OnHidingStateChangedEvent += _hidingMonitorDelegate;
        GameStateController.OnGameStateChanged += _gameStateMonitor;

        // Configure how max hydration should be set.
        maxHydration = Mathf.Max( initMaxHydration, HydrationController.MINIMUM_MAX_HYDRATION );

        // Check if initial hydration is set to -1, if so set it to maxHydration,
        // otherwise it should be bounded to [0, inf].
        hydration = initHydration == -1 ? initMaxHydration : Mathf.Max( initHydration, 0.0f );

        _lastPos = transform.position;

        _isPlayerHidden = false;

        _source = GetComponent<AudioSource>();
    }
    
    void Update() {

        if (GameStateController.CurrentState != GameStateController.State.Playing) {
            return;
        }

        // Consume hydration.
        if (consumeWhileHidden || !_isPlayerHidden) {
            // The setter clamps to [0, max] and notifies listeners, so this raises an event every
            // playing frame.
            hydration -= (CalculateDeltaUnits() * consumpPerUnit);
        }
        else {
            // Keeps the distance baseline current while hidden so movement inside a bush is not
            // charged on exit.
            _lastPos = transform.position;
        }

        // Changing the state to Lost makes the next frame return early, so only one death object
        // is spawned.
        if (hydration <= 0.0f) {
            GameObject death = Object.Instantiate(dehydrationDeathObject);
            death.transform.position = gameObject.transform.position;
            GetComponent<Renderer>().enabled = false;
            GameStateController.CurrentState = GameStateController.State.Lost;
        }
        else if (!_source.isPlaying && ((hydration / maxHydration) < 0.25f)) {
            _source.loop = true;
            _source.clip = criticalSound;
            _source.Play();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Make sure our object is a jug of water.
        if (other.CompareTag("Water"))
        {
            // Stop the music.
            if (_source.isPlaying)
            {
                _source.Stop();
            }
            // Hydrate (Collect hydration).
            hydration += ( maxHydration * waterJugHydration );
            // Clears the loop flag so the drink sound does not repeat.
            _source.loop = false;
            RandomAudio.Play( _source, consumeSounds );
            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// Unsubscribes from the static events; without this they would keep calling a destroyed
    /// component.
    /// </summary>
    void OnDestroy() {
        StealthController.OnHidingStateChangedEvent -= _hidingMonitorDelegate;
        GameStateController.OnGameStateChanged -= _gameStateMonitor;
    }

    //
    // Called when hiding state changes.
    //
    protected void OnPlayerHideStateChanged( GameObject player, bool hidden ) {
        _isPlayerHidden = hidden;
    }

    //
    // Called when game state changes.
    //
    protected void OnGameStateChanged( GameStateController.State state ) {
        if ( state != GameStateController.State.Playing ) {
            _source.Stop();
        }
    }

    //
    // Calculate delta units depending on the input mode.
    //
    private float CalculateDeltaUnits() {

        switch ( hydrationMode ) {

            default:
                return 0.0f;

            case Mode.Time:
                return Time.deltaTime;

            case Mode.Distance:
                // Distance is measured in 3D from the last sample, which is then reset so each
                // unit is counted once.
                float delta = ( transform.position - _lastPos ).magnitude;
                _lastPos = transform.position;
                return delta;
        }
    }

    //
    // Hydration level.
    //
    public float hydration {

        get {
            return _hydration;
        }

        set {

            // Clamps to [0, maxHydration], e.g. 130 with max 100 becomes 100.
            _hydration = Mathf.Min( Mathf.Max( value, 0.0f ), maxHydration );

            if ( OnHydrationLevelChanged != null ) {
                OnHydrationLevelChanged( _hydration, _maxHydration );
            }
        }
    }

    public float maxHydration {

        get {
            return _maxHydration;
        }

        set {

            _maxHydration = Mathf.Max( value, HydrationController.MINIMUM_MAX_HYDRATION );

            // Lowering the maximum trims the current level to fit.
            if ( _hydration > _maxHydration ) {
                _hydration = _maxHydration;
            }

            if ( OnHydrationLevelChanged != null ) {
                OnHydrationLevelChanged( _hydration, _maxHydration );
            }
        }
    }
}
