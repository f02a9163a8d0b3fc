/*
 * Tracks health and destroys the game object once damage brings health to zero or below.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    // Enemy class variables
    public int health = 2;

    void Die()
    {
        Destroy(gameObject);
    }

    // Damage the enemy
    public void Damage(int amount)
    {
        health -= amount;
        if (health <= 0)
        {
            Die();
        }
    }
}
