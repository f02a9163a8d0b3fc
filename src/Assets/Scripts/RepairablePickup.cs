/*
 * Picking it up passes its Repairable to the fast selector menu, then destroys the pickup.
 */
using UnityEngine;

public class RepairablePickup : Powerup
{
    public Repairable type;

    public override void Activate()
    {
        base.Activate();
        UIManager.Instance.FastSelector.OnPickUpRepairable(type);
        Die();
    }

    public override void Die()
    {
        Destroy(gameObject);
    }
}
