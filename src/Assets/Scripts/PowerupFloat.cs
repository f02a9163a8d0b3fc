using UnityEngine;

public class PowerupFloat : MonoBehaviour
{
    float time;
    float originalY;
    public float rotateSpeed;
    public float bobRate;
    public float bobSize;
    // Start is called before the first frame update
    void Start()
    {
        originalY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        transform.position = new Vector3(transform.position.x, originalY + (Mathf.Sin(time * bobRate) * bobSize), transform.position.z);
        transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
    }
}
