using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectPool : MonoBehaviour
{
    public GameObject effectObject;
    public int count;
    Queue<Effect> effects = new Queue<Effect>();

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < count; i++)
        {
            GameObject newObject = Instantiate(effectObject);
            newObject.SetActive(false);
            newObject.GetComponent<Effect>().Setup(this);
            effects.Enqueue(newObject.GetComponent<Effect>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Get an effect to use
    public Effect Give()
    {
        Effect effect = effects.Dequeue();
        effect.gameObject.SetActive(true);
        return effect;
    }
    
    // Return an effect to recycle
    public void Take(Effect newEffect)
    {
        newEffect.gameObject.SetActive(false);
        effects.Enqueue(newEffect);
    }
}
