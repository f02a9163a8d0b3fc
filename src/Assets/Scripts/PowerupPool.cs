/*
 * Keeps a fixed set of powerup objects, created inactive at startup, in a first-in first-out
 * queue; Give activates the oldest one and hands it out, and Take deactivates one and puts it at
 * the back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupPool : MonoBehaviour
{
    Queue<Powerup> powerups = new Queue<Powerup>();
    public GameObject powerupObject;
    public int count;
    // Start is called before the first frame update
    void Start()
    {
        // Objects are only created here, so count fixes the pool size.
        for (int i = 0; i < count; i++)
        {
            GameObject newPowerup = Instantiate(powerupObject);
            newPowerup.SetActive(false);
            powerups.Enqueue(newPowerup.GetComponent<Powerup>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Powerup Give()
    {
        var powerup = powerups.Dequeue();
        powerup.gameObject.SetActive(true);
        return powerup;
    }

    public void Take(Powerup newPowerup)
    {
        newPowerup.gameObject.SetActive(false);
        powerups.Enqueue(newPowerup);
    }
}
