/*
 * Keeps the camera over the player. Start turns the x/z limits into bounds on the player-to-camera
 * offset, Update snaps the camera so the offset stays inside them, and FixedUpdate eases the
 * camera back toward its starting offset. Music starts once in Start.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    /* Camera movement parameters */
    public float xMin, xMax, zMin, zMax;
    public float centeringRate = 0.01f;
    public float centeringBound = 1.0f;

    /* Operational Variables */
    public GameObject player;
    private Vector3 originalOffset;

    public AudioSource music;

    // Start is called before the first frame update
    void Start()
    {
        Vector3 offset = player.transform.position - transform.position;
        originalOffset = offset;
        // The limits become absolute around the starting offset. For example, a starting offset x
        // of 3 with xMin -2 gives a lower bound of 1.
        xMin += offset.x;
        xMax += offset.x;
        zMin += offset.z;
        zMax += offset.z;

        if (music)
        {
            music.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // use offset to move camera
        Vector3 offset = player.transform.position - transform.position;
        if (offset.x < xMin)
        {
            // Moving the camera by offset.x - xMin leaves the offset exactly at xMin.
            transform.position += new Vector3(offset.x - xMin, 0.0f, 0.0f);
        }
        if (offset.x > xMax)
        {
            transform.position += new Vector3(offset.x - xMax, 0.0f, 0.0f);
        }
        if (offset.z < zMin)
        {
            transform.position += new Vector3(0.0f, 0.0f, offset.z - zMin);
        }
        if (offset.z > zMax)
        {
            transform.position += new Vector3(0.0f, 0.0f, offset.z - zMax);
        }
    }

    private void FixedUpdate()
    {
        Vector3 cameraPos = transform.position + originalOffset;
        float distance = (cameraPos - player.transform.position).magnitude;

        // camera always centers over player
        if (distance > centeringBound)
        {
            // The step grows with how far the camera is past centeringBound. With distance 3 and
            // bound 1, it is 2 * centeringRate * deltaTime. Subtracting originalOffset converts
            // back to the camera position, and y is kept.
            Vector3 nextPosition = (Vector3.MoveTowards(cameraPos, player.transform.position, centeringRate * Time.deltaTime * (distance - centeringBound) / centeringBound) - originalOffset);
            transform.position = new Vector3(nextPosition.x, transform.position.y, nextPosition.z);
        }
        
    }
}
