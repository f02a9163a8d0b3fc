/*
 * Creates a fixed number of inactive bullet objects at start, then hands them out and takes them
 * back through a queue, so firing reuses objects instead of instantiating new ones. The first pool
 * to be enabled becomes the static default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletPool : MonoBehaviour
{
    public GameObject bulletObject;
    public int count;
    Queue<Bullet> bullets = new Queue<Bullet>();
    public static BulletPool DefaultPool { get; private set; }
    [Tooltip("Extra bullet pool for child bullets to use, ex. for split bullets")]
    public BulletPool secondPool;

    private void OnEnable()
    {
        if(DefaultPool == null)
        {
            DefaultPool = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < count; i++)
        {
            GameObject newBullet = Instantiate(bulletObject);
            newBullet.SetActive(false);
            // Each copy is deactivated and given this pool through Setup before it is queued.
            newBullet.GetComponent<Bullet>().Setup(this);
            bullets.Enqueue(newBullet.GetComponent<Bullet>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Bullet Give()
    {
        // Dequeue throws when every bullet is already out, so count must cover the most bullets
        // live at one time.
        var bul = bullets.Dequeue();
        bul.gameObject.SetActive(true);
        return bul;
    }

    public void Take(Bullet newBullet)
    {
        newBullet.gameObject.SetActive(false);
        bullets.Enqueue(newBullet);
    }
}
