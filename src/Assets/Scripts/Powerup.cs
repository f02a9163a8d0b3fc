/*
 * Base pickup: touching its trigger with an object tagged Player calls Activate, which subclasses
 * override.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Activate();
        }
    }

    public virtual void Activate()
    {
    }

    public virtual void Die()
    {
    }
}
