using UnityEngine;

public class ReticleController : MonoBehaviour
{
    /* Attributes */
    public GameObject greenBox;
    public Transform reticle;
    public float matchGoal;
    private float matchTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // overlap
        if ((transform.position - reticle.position).magnitude < 1.0f)
        {
            matchTime += Time.deltaTime;
            if (matchTime >= matchGoal)
            {
                // MATCH!!!!!
                Minigame.Instance.won = true;
                if (greenBox)
                {
                    greenBox.SetActive(true);
                }
            }
        }
        else
        {
            matchTime = 0.0f;
        }
    }
}
