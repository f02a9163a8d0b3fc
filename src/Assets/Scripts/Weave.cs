using UnityEngine;

public class Weave : MonoBehaviour
{
    // Weave attributes
    Bullet main;
    Vector3 oldDirection;
    Vector3 side;
    public float rate = 1.0f;
    public float size = 1.0f;

    /* Operational Variables */
    Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
    float time;
    // Start is called before the first frame update
    void Start()
    {
        main = GetComponent<Bullet>();
        oldDirection = main.direction;
        side = Vector3.Cross(oldDirection, new Vector3(0.0f, 1.0f, 0.0f)).normalized;
        time += Random.value * rate;
    }

    // Update is called once per frame
    void Update()
    {
        // update orientation with bullet
        if (oldDirection != main.direction)
        {
            oldDirection = main.direction;
            side = Vector3.Cross(oldDirection, new Vector3(0.0f, 1.0f, 0.0f)).normalized;
        }
        time += Time.deltaTime;
        Vector3 newOffset = side * Mathf.Sin(time * rate) * size;
        transform.position -= offset;
        transform.position += newOffset;
        offset = newOffset;
    }
}
