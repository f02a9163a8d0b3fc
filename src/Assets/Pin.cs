using UnityEngine;

public class Pin : MonoBehaviour
{
    public string color;
    public bool linked;
    public bool top;

    /// <summary>
    /// Filled from this object's own MeshRenderer in Awake, so it is hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public MeshRenderer mr;

    // Awake is called before any Start, so PinManager can color the pin
    void Awake()
    {
        mr = gameObject.GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
