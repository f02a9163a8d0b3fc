/*
 * Moves a CanvasGroup's alpha toward 1 or 0 by fadeRate per second each frame; FadeIn and Fade
 * only pick the target, and alpha starts at 1.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    bool fadeIn = true;
    public float fadeRate;
    CanvasGroup canvasGroup;
    float alpha = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeIn)
        {
            if (alpha < 1)
            {
                // Clamped so a step lands exactly on 1: fadeRate 2 over a 0.1 s frame takes 0.9 to
                // 1, not 1.1.
                alpha = Mathf.Min(1, alpha + (fadeRate * Time.deltaTime));
                canvasGroup.alpha = alpha;
            }
        }
        else
        {
            if (alpha > 0)
            {
                alpha = Mathf.Max(0, alpha - (fadeRate * Time.deltaTime));
                canvasGroup.alpha = alpha;
            }
        }
    }

    public void FadeIn()
    {
        fadeIn = true;
    }

    public void Fade()
    {
        fadeIn = false;
    }
}
