/*
 * Drives the player by setting the Rigidbody2D's velocity from the input axes in FixedUpdate.
 * Entering a collider tagged "Bush" snaps the player to the bush's centre and starts a short
 * cooldown. Update counts that cooldown down, and FixedUpdate holds the velocity at zero until it
 * expires.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    public float MAX_SPEED = 15.0f;
    public float MAX_DIRECTION_LENGTH = 10.0f;
    public float TIME_OUT = 0.5f;
    public float BUSH_MOVE_TIME_OUT = 0.1f;

    private Rigidbody2D _body;

    private float _downTime;
    private float _moveCoolDown;

    // Use this for initialization
    void Start()
    {
        _body = GetComponent<Rigidbody2D>();
        // A down time of float.MinValue puts the space-press window far in the past, so the speed
        // multiplier below returns 0 until space is pressed.
        _downTime = float.MinValue;
    }

    void Update() {

        if (_moveCoolDown > 0) {
            _moveCoolDown -= Time.deltaTime;
        }

    }

    void FixedUpdate()
    {
        if ( GameStateController.IsGameOver() || _moveCoolDown > 0 ) {
            _body.velocity = Vector2.zero;
        }
        else {

            float moveVert = Input.GetAxis("Vertical");
            float moveHorz = Input.GetAxis("Horizontal");

            Vector2 unit = new Vector2( moveHorz, moveVert );
            // Input below 0.05 counts as none. Anything above it is normalized, so a diagonal
            // input of (1, 1), with magnitude 1.414, still gives a velocity of length MAX_SPEED.
            if ( unit.magnitude < 0.05f ) {
                unit = Vector2.zero;
            }
            else {
                unit = unit.normalized;
            }
            _body.velocity = MAX_SPEED * unit;
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {

        // Make sure our object is a bush.
        if (other.CompareTag("Bush"))
        {
            // Snap the player to the hiding spot when he enters.
            // Center...
            Vector3 center = other.bounds.center;
            // The snap goes through the body's position so that the physics engine moves the
            // player rather than the transform.
            _body.position = new Vector2( center.x, center.y );
            // Immediately stop moving.
            _body.velocity = Vector2.zero;
            // Reset space.
            _downTime = float.MinValue;
            // This cooldown keeps FixedUpdate holding the player still for BUSH_MOVE_TIME_OUT
            // seconds, 0.1 by default.
            _moveCoolDown = BUSH_MOVE_TIME_OUT;
        }
    }

    Vector2 DetermineDirection()
    {
        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector2 posRel = _body.position;
        Vector2 mousePosRel = new Vector2(mouse.x, mouse.y);
        Vector2 towardMouse = mousePosRel - posRel;
        
        Vector2 direction;
        if (towardMouse.magnitude == 0)
        {
            direction = Vector2.zero;
        }
        else if (towardMouse.magnitude > MAX_DIRECTION_LENGTH)
        {
            direction = towardMouse.normalized;
        }
        else
        {
            direction = towardMouse / MAX_DIRECTION_LENGTH;
        }
        return direction;
    }

    float DetermineSpeedMultiplier()
    {
        float timeCur = Time.fixedTime;

        // Pressed space, disable movement.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            _downTime = timeCur;
        }

        // Space pressed time difference.
        float diff = timeCur - _downTime;

        // Still within time frame we can continue moving at full speed.
        if (diff <= TIME_OUT)
        {
            return 1.0f;
        }

        return 0.0f;
    }
}
