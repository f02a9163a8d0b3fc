using UnityEngine;

public class Split : MonoBehaviour
{
    // Weapon pool connection
    BulletPool splitPool;

    // Bullet upgrade variables
    public float fuseTime;
    float startFuseTime; // fuse that each shot starts with
    public int numBullets;
    [Range(0.0f, 360.0f)]
    public float spread;
    public bool backwards;

    // Awake is called when the bullet is made
    void Awake()
    {
        // The Inspector fuse is kept so OnEnable can restore it each time the bullet is reused.
        startFuseTime = fuseTime;
    }

    // each shot from the pool starts with a full fuse
    void OnEnable()
    {
        fuseTime = startFuseTime;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The bullet must have a pool from Setup before this Start, or GetPool gives nothing to
        // read secondPool from.
        splitPool = GetComponent<Bullet>().GetPool().secondPool;
    }

    // Update is called once per frame
    void Update()
    {
        // split after specific fuse time
        if (fuseTime > 0.0f)
        {
            fuseTime -= Time.deltaTime;
            if (fuseTime <= 0.0f)
            {
                // Children spawn before this bullet goes back to its pool, so they take its
                // current position and direction.
                DeathSplit();
                GetComponent<Bullet>().Die();
            }
        }
    }

    // method for immediately splitting into bullets with given spread
    private void DeathSplit()
    {
        Vector3 direction = GetComponent<Bullet>().direction;
        float currentAngle = -spread / 2.0f;
        for (int i = 0; i < this.numBullets; ++i)
        {
            Bullet newBullet = splitPool.Give();
            Vector3 bulletDirection = Quaternion.Euler(0.0f, currentAngle, 0.0f) * direction;

            if (backwards) bulletDirection = -bulletDirection; // invert for backwards bullets

            newBullet.Reset(transform.position, bulletDirection, GetComponent<Bullet>().GetParent());
            // A full circle divides by numBullets so the last bullet doesn't overlap the first; an
            // arc puts bullets at both ends. Example: 90 with 3 gives -45, 0, 45.
            if (spread >= 360.0f)
            {
                currentAngle += spread / numBullets;
            }
            else
            {
                currentAngle += spread / (numBullets - 1);
            }
        }
    }
}
