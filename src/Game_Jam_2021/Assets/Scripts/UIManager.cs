/*
 * Keeps a static handle to the single enabled UIManager, through which other code reaches the
 * inspector-set fast selector and minigame manager. An extra instance warns and disables itself,
 * and disabling the registered one clears the handle.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("Multiple UIManagers in the Scene!  Disabling one of them.", this);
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

    [SerializeField]
    private FastSelectorMenu _FastSelector;
    public FastSelectorMenu FastSelector => _FastSelector;

    [SerializeField]
    private MinigameManager _Minigames;
    public MinigameManager Minigames => _Minigames;
}
