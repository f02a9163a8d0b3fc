using UnityEngine;

public class Soldier : Enemy
{
    /* Soldier attributes */

    // Soldier team
    public bool isRed;
    public Material color;

    // Bullets
    public BulletPool pool;

    [Tooltip("Time between each shot")]
    public float fireCooldown;
    float fireTime;

    // Ammo
    public int clipSize;
    private int ammo;

    public float reloadDuration;
    float reloadTime;

    // Spread from cone of attack
    [Range(0.0f, 360.0f)]
    public float spread;
    [Range(0.0f, 360.0f)]
    public float inaccuracy;

    public int numShots = 1; //Total # of shots.

    // Target Acquisition Range
    public float targetRange = 15.0f;

    public AudioSource laserLaunchSound;

    // Start is called before the first frame update
    void Start()
    {
        // setup ammo
        ammo = clipSize;

        // find bullet pool
        if (!pool)
        {
            pool = BulletPool.DefaultPool;
        }

        // put this at the ground level
        if (Physics.Raycast(new Ray(transform.position + Vector3.up * 0.5f, Vector3.down), out RaycastHit hit, 5, 1, QueryTriggerInteraction.Ignore))
        {
            transform.position = hit.point;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // search for target
        if (!target)
        {
            SearchTarget();
        }

        if (!target)
        {
            return;
        }

        // attack by priority
        if (reloadTime > 0.0f)
        {
            reloadTime -= Time.deltaTime;
        }
        else if (fireTime > 0.0f)
        {
            fireTime -= Time.deltaTime;
        }
        else
        {
            Fire(); // fire the weapon
        }

        // face the target
        transform.LookAt(target.transform);
    }

    [SerializeField]
    private GameObject target;

    // searching for target
    void SearchTarget()
    {
        // get all in range
        Collider[] targets = Physics.OverlapSphere(transform.position, targetRange, (1 << 9), QueryTriggerInteraction.Collide);
        float distance = -1.0f;
        GameObject choice = null;

        // choose the closest mismatched one
        foreach (Collider col in targets)
        {
            // check if soldier and different team
            if (col.GetComponent<Soldier>().isRed && !isRed || !col.GetComponent<Soldier>().isRed && isRed)
            {
                // check if closer than current choice
                GameObject foundTarget = col.gameObject;
                float currentDistance = (transform.position - foundTarget.transform.position).magnitude;
                if (distance == -1.0f || currentDistance < distance)
                {
                    distance = currentDistance;
                    choice = foundTarget;
                }
            }
        }

        // set target
        target = choice;

    }

    // attack the target
    void Fire()
    {
        // check if dead
        if (!pool)
        {
            pool = BulletPool.DefaultPool;
        }

        if (!pool)
        {
            return; // can't fire
        }

        // if player is out of range, don't fire
        if ((Player.Instance.transform.position - transform.position).magnitude > 25)
        {
            return;
        }

        if (laserLaunchSound)
        {
            laserLaunchSound.Play();
        }

        // fire the bullet
        fireTime = fireCooldown;
        Vector3 direction = (target.transform.position - transform.position).normalized;
        float currentAngle = -spread / 2.0f;
        for (int i = 0; i < numShots; ++i)
        {
            Bullet newBullet = pool.Give();
            Vector3 bulletDirection = Quaternion.Euler(0.0f, currentAngle, 0.0f) * direction;
            bulletDirection = Quaternion.Euler(0.0f, (Random.value * inaccuracy) - inaccuracy / 2.0f, 0.0f) * bulletDirection;

            // fire bullet
            newBullet.Reset(transform.position + new Vector3(0.0f, 1.53f, 0.0f), bulletDirection, this.gameObject);
            if (spread >= 360.0f)
            {
                currentAngle += spread / numShots;
            }
            else
            {
                currentAngle += spread / (numShots - 1);
            }

        }
        if (clipSize > 0)
        {
            ammo -= 1;
            // reload if neccessary
            if (ammo == 0)
            {
                ammo = clipSize;
                reloadTime = reloadDuration; // reload if out of ammo
            }
        }
    }
}
