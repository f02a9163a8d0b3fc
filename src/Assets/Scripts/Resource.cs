/*
 * A pickup that adds one of its ingredient to the player's resources, then returns itself to its
 * pool, or is destroyed when it has none.
 */
using UnityEngine;

public class Resource : Powerup
{
    public Ingredient type;
    public PowerupPool pool;

    public void Reset(Vector3 newPosition)
    {
        transform.position = newPosition;
    }

    public override void Activate()
    {
        base.Activate();
        // Needs a Player in the scene.
        Player p = Player.Instance;
        if (!p.resources.ContainsKey(type))
        {
            p.resources.Add(type, 0);
        }
        p.resources[type]++;
        Die();
    }

    public override void Die()
    {
        if (pool)
        {
            pool.Take(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
