/*
 * A base class for pooled effects: Setup stores the owning pool, Reset places the effect and
 * restarts its countdown, Update drains timeRemaining, and Die hands it back.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    EffectPool pool;
    public float duration;
    [HideInInspector]
    public float timeRemaining;
    
    public virtual void Setup(EffectPool newPool)
    {
        pool = newPool;
    }

    public virtual void Reset(Vector3 newPosition, GameObject info = null, bool option = false)
    {
        transform.position = newPosition;
        timeRemaining = duration;
    }

    public virtual void Update()
    {
        if (timeRemaining > 0)
        {
            // The clamp at zero lets subclasses test timeRemaining <= 0 directly.
            timeRemaining = Mathf.Max(0, timeRemaining - Time.deltaTime);
        }
    }

    public virtual void Die()
    {
        pool.Take(this);
    }
}
