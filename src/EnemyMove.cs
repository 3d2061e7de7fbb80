/*
 * Each frame turns this object so its right axis points toward the Player-tagged object, and moves
 * toward it at moveSpeed only while its renderer is visible.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour {

    public Transform target;
    public float moveSpeed;
    public int rotationSpeed;

	Transform myTransform;

    void Awake() {
        myTransform = transform;
    }
    
    void Update() {

        // The tag lookup replaces target every frame, so a value set in the editor is overwritten.
        target = GameObject.FindGameObjectWithTag("Player").transform;

        Vector3 dir = target.position - myTransform.position;
        dir.z = 0.0f;
        
        // Rotate
		if (dir != Vector3.zero) {
		    // The slerp factor is rotationSpeed times frame time; for example 5 at 0.02 seconds
		    // covers 10% of the remaining turn.
		    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.FromToRotation(Vector3.right, dir), rotationSpeed * Time.deltaTime);
		}

        // Move
        if (GetComponent<Renderer>().isVisible) {
            //if the sprite on camera then move the enemy
            myTransform.position += (target.position - myTransform.position).normalized * moveSpeed * Time.deltaTime;
        }
    }
}
