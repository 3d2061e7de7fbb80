/*
 * Moves the object in a loop through its assigned waypoints in order. Each frame it first checks
 * whether the current target has been reached and advances the index, then takes one speed-limited
 * step toward that target. It also turns the object toward its direction of travel, with the turn
 * rate capped. Nothing happens when the game is over or when no waypoints are set.
 */
using UnityEngine;

public class PatrolAiController : MonoBehaviour {

	// Use this for initialization
	void Start () {

        _curWaypointId = 0;
        
        // Check that we have waypoints
        if (waypoints == null || waypoints.Length == 0)
        {
            Debug.LogWarning("You need to assign some waypoints within the Inspector for the PatrolAi to function correctly.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        if ( GameStateController.IsGameOver() ) {
            return;
        }

        // Check that we have waypoints
        if (waypoints == null || waypoints.Length == 0)
        {
            return;
        }

        // A waypoint counts as reached within 0.01 units. Because MoveTowards lands exactly on the
        // target, the index advances on the following frame, and after the last waypoint it wraps
        // back to 0.
        if (Vector2.Distance(waypoints[_curWaypointId].position, transform.position) < 0.01f)
        {
            _curWaypointId++;
            if (_curWaypointId >= waypoints.Length)
            {
                _curWaypointId = 0;
            }
        }

        // Move our position a step closer to the target.
        Vector3 pos = waypoints[_curWaypointId].position;
        MoveTowards(new Vector2(pos.x, pos.y));
    }

    private void MoveTowards(Vector2 dest)
    {
        Vector2 curPos = new Vector2(transform.position.x, transform.position.y);

        Vector2 relDest = dest - curPos;
        float max = relDest.magnitude;

        if (relDest.magnitude == 0)
        {
            return;
        }

        Vector2 step = Time.deltaTime * speed * relDest.normalized;
        // If a full step would pass the target, the step is shortened to land exactly on it. For
        // example, at speed 4 and a deltaTime of 0.1 the step is 0.4, so a target 0.25 units away
        // is reached in a single clipped step.
        if (step.magnitude > max)
        {
            step = dest - curPos;
        }

        // Angle in between us and the dest.
        float destAngle = Mathf.Rad2Deg * Mathf.Atan2(step.y, step.x);
        float myAngle = transform.rotation.eulerAngles.z;
        float deltaAngle = Mathf.DeltaAngle(myAngle, destAngle);
        // The turn is capped at turnSpeed degrees per second, so the default of 10 at 50 frames
        // per second allows 0.2 degrees per frame. The position still moves straight toward the
        // target whatever the object is facing.
        float maxTurn = turnSpeed * Time.deltaTime;
        if (Mathf.Abs(deltaAngle) > maxTurn)
        {
            if (deltaAngle < 0)
            {
                deltaAngle = -maxTurn;
            }
            else
            {
                deltaAngle = maxTurn;
            }
        }

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, myAngle + deltaAngle);
        transform.position += new Vector3(step.x, step.y, 0.0f);
    }

    public Transform[] waypoints;
    public float speed = 4.0f;
    public float turnSpeed = 10.0f;

    private int _curWaypointId;

}
