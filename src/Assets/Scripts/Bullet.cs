/*
 * A pooled projectile that moves along a flat direction each physics step and sweeps a sphere
 * ahead of itself for hits. A Player is damaged at once. A Soldier or Obstacle that is not the
 * shooter reflects the shot while bounces remain and ends it otherwise, but only once the grace
 * time is over. Die plays the impact effect unless told not to, then returns the bullet to its
 * pool or destroys it. Reset restores the per-shot state so the bullet can be reused.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /* Class data */

    // the bullet pool it belongs to
    BulletPool pool;
    EffectPool impactPool;

    // who spawned this
    GameObject parent;

    // Bullet data
    public Vector3 direction = new Vector3(1.0f, 0.0f, 0.0f);
    public float speed;
    MeshRenderer mr;
    public int numBounces;
    /// <summary>
    /// Copied from numBounces in Setup, before any shot spends bounces, and restored by Reset.
    /// </summary>
    int startBounces; // bounces that each shot starts with
    public int damageAmount = 1;

    public bool bigBoom;

    public AudioSource impactSound;

    // Start is called before the first frame update
    void Start()
    {
        GameObject search = GameObject.Find("AttackImpactPool");
        if (search)
        {
            impactPool = search.GetComponent<EffectPool>();
        }
        mr = gameObject.GetComponent<MeshRenderer>();
    }

    // Setup
    public void Setup(BulletPool newPool)
    {
        pool = newPool;
        startBounces = numBounces;
    }

    // Update is called once per frame
    void Update()
    {
        // can't damage the shooter immediately
        if (noImpactTime > 0.0f)
        {
            noImpactTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Grace time that applies only to Soldiers and Obstacles; Reset sets it back to 0.5.
    /// </summary>
    private float noImpactTime = 0.5f;

    private void FixedUpdate()
    {
        transform.position += direction * speed * Time.deltaTime;

        if (!mr.isVisible)
        {
            // Off screen the bullet ends quietly, with no impact effect or sound.
            Die(false);
            return;
        }

        // Sweeps from the new position over one step's travel with radius 0.33, so hits just ahead
        // are caught.
        RaycastHit[] hits = Physics.SphereCastAll(transform.position, 0.33f, direction, speed * Time.deltaTime);
        foreach (RaycastHit rhit in hits)
        {
            Collider col = rhit.collider;

            // check if player was hit
            if (col.gameObject.GetComponent<Player>())
            {
                // A Player hit ignores the shooter and grace tests, so it can happen at once.
                col.gameObject.GetComponent<Player>().Damage(damageAmount);
                Die();
                return;
            }
            else if (col.gameObject != parent && noImpactTime <= 0.0f)
            {
                if (col.gameObject.GetComponent<Soldier>() || col.gameObject.CompareTag("Obstacle"))
                {
                    if (this.numBounces > 0)
                    {
                        this.numBounces -= 1;
                        this.Bounce(col.transform, rhit.normal);
                    }
                    else
                    {
                        this.Die();
                        return;
                    }
                }
            }
        }
    }

    // destroy or reset
    public void Die(bool impactOn = true)
    {
        if (impactPool && impactOn)
        {
            if (impactSound)
            {
                impactSound.Play();
            }
            impactPool.Give().Reset(transform.position, gameObject, bigBoom);
        }
        if (pool)
        {
            pool.Take(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Reset bullet
    public void Reset(Vector3 newPosition, Vector3 newDirection, GameObject newParent)
    {
        parent = newParent;
        numBounces = startBounces;
        noImpactTime = 0.5f;
        transform.position = newPosition;
        // Height is dropped so shots stay level. The length is kept, so travel per step is that
        // length times speed.
        direction = new Vector3(newDirection.x, 0.0f, newDirection.z);
        UpdateDirection();
    }

    private void Bounce(Transform collision, Vector3 normal)
    {
        if (impactPool)
        {
            impactPool
                .Give()
                .Reset(transform.position, gameObject, bigBoom);
        }
        Vector3 projection = normal * Vector3.Dot(direction, normal);

        // Reflects about the normal: direction (1,0,0) on normal (-1,0,0) gives dot -1, projection
        // (1,0,0) and result (-1,0,0).
        direction -= 2 * projection;
        UpdateDirection();
    }

    private void UpdateDirection()
    {
        transform.rotation = Quaternion.LookRotation(direction);
    }

    // Get functions
    public BulletPool GetPool()
    {
        return pool;
    }

    public GameObject GetParent()
    {
        return parent;
    }
}
