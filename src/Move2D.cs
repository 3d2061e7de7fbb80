/*
 * Moves the object with arrow or WASD keys each frame and mirrors its sprite horizontally to face
 * the last horizontal direction pressed.
 */
using UnityEngine;

public class Move2D : MonoBehaviour {

    public float speed = 2f;
    public bool facingLeft = false;

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update() {

        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            // The speed is doubled here, so with the default speed of 2 the object covers 4 units
            // per second.
            transform.position += Vector3.right * speed * 2 * Time.deltaTime;
            // If both horizontal keys are held, the movement cancels out, but this flip and the
            // one below both run, so the object ends up facing left.
            if (facingLeft)
            {
                facingLeft = false;
                // Negating the x scale mirrors the sprite and its children without touching
                // rotation.
                Vector3 theScale = transform.localScale;
                theScale.x *= -1;
                transform.localScale = theScale;
            }
                
        }

        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            transform.position += Vector3.left * speed * 2 * Time.deltaTime;
            if (!facingLeft)
            {
                facingLeft = true;
                Vector3 theScale = transform.localScale;
                theScale.x *= -1;
                transform.localScale = theScale;
            }
        }

        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.up * speed * 2 * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            transform.position += Vector3.down * speed * 2 * Time.deltaTime;
        }

    }
}
