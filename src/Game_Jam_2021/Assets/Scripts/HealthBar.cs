using UnityEngine;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    RectTransform _RedPart;
    Vector2 itlSize;
    // Start is called before the first frame update
    void Start()
    {
        itlSize = _RedPart.sizeDelta;
    }

    // Update is called once per frame
    void Update()
    {
        Player p = Player.Instance;

        float currHealth = (float)p.health/p.MaxHealth;

        Vector2 hSize = _RedPart.sizeDelta;
        hSize.x = itlSize.x * currHealth;
        _RedPart.sizeDelta = hSize;
    }
}
