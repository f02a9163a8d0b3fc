using UnityEngine;

public class ReticleMovement : MonoBehaviour
{
    public float speed;
    public float dartPeriod = 5.0f;
    private Rigidbody rb;

    private float dartTime;
    Vector3 accelDirection;
    float accelTime;
    public float accelBurstTime = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        dartTime = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // dart by accelerating in random direction
        dartTime -= Time.deltaTime;
        if (dartTime <= 0.0f)
        {
            dartTime = dartPeriod;
            SharpMove();
        }

        // start accel
        if (accelTime > 0.0f)
        {
            accelTime -= Time.deltaTime;
            rb.AddForce(accelDirection);
        }
    }

    // make a sharp movement
    private void SharpMove()
    {
        float xVel = -speed + (Random.Range(0, 2) * 2 * speed);
        float zVel = -speed + (Random.Range(0, 2) * 2 * speed);
        accelDirection = new Vector3(xVel, 0.0f, zVel);
        accelTime = accelBurstTime;
    }
}
