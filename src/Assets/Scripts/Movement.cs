/*
 * Moves the object on x/z from the right stick each physics step. It either shifts position at a
 * constant speed or, when accelerate is set, pushes the Rigidbody with force.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    /* Class parameter variables */
    public float speed;
    public bool accelerate;

    /* Lines */
    private float xSpeed;
    private float zSpeed;

    /* Rigidbody attachments */
    private Rigidbody rb;

    void Start() {
        rb = GetComponent<Rigidbody>();
    }

    void Update() {
    }
    private void FixedUpdate() {
        // Acceleration override
        xSpeed = 0;
        zSpeed = 0;
        
        xSpeed += InputManager.GetRightStickHorizontal();
        zSpeed += InputManager.GetRightStickVertical();

        if (!accelerate) {
            // Normalizing gives full speed at any tilt, and zero input stays zero.
            Vector3 velocity = (new Vector3(xSpeed, 0.0f, zSpeed).normalized) * speed;
            transform.position += velocity * Time.deltaTime;
        }
        else {
            // Here, force scales with how far the stick is tilted.
            rb.AddForce(new Vector3(xSpeed * Time.deltaTime * speed, 0.0f, zSpeed * Time.deltaTime * speed));
        }
    }
}
