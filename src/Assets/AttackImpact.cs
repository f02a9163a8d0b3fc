/*
 * A pooled visual effect that grows from zero to maxScale over its duration, tints itself and its
 * child light from a supplied object's material, and plays a fire animation. Base Effect.Update
 * counts the timer down before this class scales, and the effect returns itself to its pool once
 * the timer reaches zero.
 */
using UnityEngine;

public class AttackImpact : Effect
{
    // Start is called before the first frame update
    void Start()
    {
        mr = gameObject.GetComponent<MeshRenderer>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Grows linearly with elapsed time. For example, maxScale 2, duration 0.5 and
        // timeRemaining 0.25 give 2 * 0.25 / 0.5 = 1, reaching maxScale at zero.
        float currentScale = maxScale * (duration - timeRemaining) / duration;
        if (useScale)
        {
            transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        }
        if (timeRemaining <= 0)
        {
            Die();
        }
    }

    MeshRenderer mr;
    GameObject bulletType;
    Animator anim;
    public float maxScale = 1.0f;
    public bool useScale = true;

    public override void Reset(Vector3 newPosition, GameObject info = null, bool option = false)
    {
        base.Reset(newPosition, info);


        if (!mr)
        {
            mr = gameObject.GetComponent<MeshRenderer>();
        }
        if (!anim)
        {
            // This fallback covers Reset running before Start, as with a pooled object just
            // reactivated by Give.
            anim = transform.GetChild(0).GetComponent<Animator>();
        }
        if (info)
        {
            bulletType = info;
            Color color = bulletType.GetComponent<MeshRenderer>().material.color;
            // The effect body is half transparent, while the child light takes the full source
            // color.
            mr.material.color = new Color(color.r, color.g, color.b, 0.5f);
            transform.GetChild(0).GetComponent<Light>().color = color;
        }
        if (useScale)
        {
            transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        }

        // option picks the "BigFire" trigger over "Fire".
        if (option)
        {
            anim.SetTrigger("BigFire");
        }
        else
        {
            anim.SetTrigger("Fire");
        }
    }

    public override void Die()
    {
        base.Die();
    }

    public override void Setup(EffectPool newPool)
    {
        base.Setup(newPool);
    }
}
