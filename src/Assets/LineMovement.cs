/*
 * Slides the object along one axis at a time, driven by the right stick. When it is idle, a
 * horizontal reading past 0.5 picks plus or minus x, or else a vertical reading picks z, and the
 * loop sound starts. CheckMovement ends the slide once a step moves the object too little, and it
 * tells any WeldingController.
 */
using UnityEngine;

public class LineMovement : MonoBehaviour {

    /* Class parameter variables */
    public float speed;

    /* Lines */
    private float xSpeed;
    private float zSpeed;
    private bool moving;
	Vector3 lastPos;
    public AudioSource weldingLoop;

    void Start() {
        lastPos = transform.position;
    }

    void Update() {
    }
    private void FixedUpdate() {

        CheckMovement(Time.deltaTime);

        // Convert movement to joystick
        if (!moving) {
            float keyValue = InputManager.GetRightStickHorizontal();
            if (Mathf.Abs(keyValue) > 0.5) {
                if (keyValue > 0.0f) {
                    xSpeed = 1.0f;
                }
                else {
                    xSpeed = -1.0f;
                }
                moving = true;
                if (weldingLoop) {
                    weldingLoop.Play();
                }
            }
        }
        // Horizontal is tried first, so a diagonal stick always gives an x move.
        if (!moving) {
            float keyValue = InputManager.GetRightStickVertical();
            if (Mathf.Abs(keyValue) > 0.5) {
                if (keyValue > 0.0f) {
                    zSpeed = 1.0f;
                }
                else {
                    zSpeed = -1.0f;
                }
                moving = true;
                if (weldingLoop) {
                    weldingLoop.Play();
                }
            }
        }
        // When idle, both speeds are zero and the zero vector normalizes to zero, so nothing
        // moves.
        Vector3 velocity = (new Vector3(xSpeed, 0.0f, zSpeed).normalized) * speed;
        transform.position += velocity * Time.deltaTime;
    }

    void CheckMovement(float deltaTime) {
        if (moving) {
            // Runs before this step's move, so it measures the previous step: with speed 4 and a
            // 0.02 s step, 0.08 of travel is expected, and anything under 0.04 counts as stopped.
            if ((transform.position - lastPos).magnitude < Time.deltaTime * speed / 2) { // stopped at wall
				xSpeed = 0.0f;
				zSpeed = 0.0f;
				moving = false;
                if (weldingLoop) {
                    weldingLoop.Stop();
                }

				// WeldingController behaviors
				if (GetComponent<WeldingController>()) {
					GetComponent<WeldingController>().AddLinePosition();
				}
			}
		}
			
        // update last position
        lastPos = transform.position;
    }
}
