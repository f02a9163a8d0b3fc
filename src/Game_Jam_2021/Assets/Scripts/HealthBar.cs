using UnityEngine;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    RectTransform _RedPart;
    Vector2 initialSize;
    // Start is called before the first frame update
    void Start()
    {
        initialSize = _RedPart.sizeDelta;
    }

    // Update is called once per frame
    void Update()
    {
        Player p = Player.Instance;

        // The float cast keeps the fraction from truncating. For example, 50 of 100 health halves
        // the width measured at Start.
        float healthFraction = (float)p.health/p.MaxHealth;

        Vector2 hSize = _RedPart.sizeDelta;
        hSize.x = initialSize.x * healthFraction;
        _RedPart.sizeDelta = hSize;
    }
}
