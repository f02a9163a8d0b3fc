/*
 * Drives a NavMesh character from axis input, with a timed dash. Update only latches the dash key,
 * and FixedUpdate consumes it. FixedUpdate counts the dash down, starts a new dash when the
 * cooldown is zero, then turns the character toward the input and moves the agent. A dash
 * multiplies speed when it starts and divides it back when its duration ends, so those two steps
 * must stay paired.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent), typeof(Player))]
public class Controls : MonoBehaviour {

	public AudioSource dashSound;
    NavMeshAgent _Agent;

	EffectPool dashPool;

    public float speed;
    public float dashCooldown = 5f; //max

    public float dashDuration = 1f;
    public float dashFactor = 2f;

    private float dashEffectDelay = 0.002f;

    /// <summary>
    /// dashTime is the cooldown, counted from the start of the dash. dashDurationTime is the boost
    /// still left, and dashEffectTime is the gap until the next trail effect.
    /// </summary>
    private float dashTime;
    private float dashDurationTime;
    private float dashEffectTime;
    private bool dashPressed; // key-down only holds for the frame, so Update keeps it for the next physics step

    Animator _Animator; // Used for Animation

    void Start() {
        _Agent = GetComponent<NavMeshAgent>();
		dashPool = GameObject.Find("DashPool").GetComponent<EffectPool>();
        _Animator = GetComponent<Animator>(); // Used for Animation
    }

    void Update() {
        dashPressed |= Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift) || InputManager.GetB();
    }

    void FixedUpdate() {

        if (dashDurationTime > 0) {
            dashDurationTime = Mathf.Max(dashDurationTime - Time.deltaTime, 0);

            // The clamp above makes this test true once per dash, which undoes the multiply: speed
            // 5 with factor 2 runs at 10, then returns to 5.
            if (dashDurationTime == 0) {
                speed /= dashFactor;
            }
            
            if (dashEffectTime > 0) { //Dash effect pooling
                dashEffectTime -= Time.deltaTime;
                if (dashEffectTime <= 0){
					// With a 0.02 s step the sum is -0.016, so the 0.01 floor applies and one
					// effect spawns per step.
					dashEffectTime = Mathf.Max(dashEffectTime + dashEffectDelay, .01f);
					dashPool.Give().Reset(transform.position);
                }
            }
        }
		// apply cooldown
		if (dashTime > 0) {
			dashTime = Mathf.Max(0, dashTime - Time.deltaTime);
		} else if (dashPressed) {
			if (dashSound) {
				dashSound.Play();
			}
			dashTime = dashCooldown;
			dashEffectTime = dashEffectDelay;
			dashDurationTime = dashDuration;
			speed *= dashFactor;

			Player.Instance.Invincible();
        }
        // Cleared every step, so a press made during the cooldown is dropped rather than queued.
        dashPressed = false;

		// Get direction from inputs
		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		float magnitude = direction.magnitude; // magnitude of move input
		if (magnitude >= 0.1f) {
			if (magnitude > 1) { // normalize
				direction /= magnitude;
				magnitude = 1;
			}

			Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.up);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 600.0f * Time.deltaTime);

			// Speed scales with how closely the facing matches the input, so input at right angles
			// gives zero movement until the turn at 600 degrees per second catches up.
			Vector3 currentSpeed = (transform.forward * magnitude * speed) * Vector3.Dot(direction / magnitude, transform.forward);
			_Agent.Move(currentSpeed * Time.deltaTime); // Dash is applied
		}
        _Animator.SetFloat("MoveSpeed", magnitude);
	}
}
