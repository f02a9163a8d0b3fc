/*
 * Holds a scene-wide win flag. The first enabled instance registers as Instance, later ones
 * disable themselves, and disabling frees the slot.
 */
using UnityEngine;

public class Minigame : MonoBehaviour
{
    public bool won = false;

    public static Minigame Instance { get; private set; }

    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("Multiple Minigames in the Scene!  Disabling one of them.", this);
            this.enabled = false;
        }
    }

    private void OnDisable()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
