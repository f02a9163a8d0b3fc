using UnityEngine;

public class Pin : MonoBehaviour
{
    public string color;
    public bool linked;
    public bool top;

    [HideInInspector]
    public MeshRenderer mr;

    // Start is called before the first frame update
    void Start()
    {
        mr = gameObject.GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
