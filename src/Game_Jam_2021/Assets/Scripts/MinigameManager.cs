/*
 * Runs one repair at a time: OnStartRepair stores the item and callback and loads its minigame
 * scene additively. Each frame, Update waits for Minigame.Instance.won, then unloads that scene
 * and calls back with true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MinigameManager : MonoBehaviour
{
    private Repairable _Repairing;
    private System.Action<bool> _OnFinish;

    public bool IsRepairing => _Repairing != null;

    // open the repairable's minigame beside the game
    public void OnStartRepair(Repairable rep, System.Action<bool> onFinish)
    {
        _Repairing = rep;
        _OnFinish = onFinish;
        SceneManager.LoadScene(rep.MinigameScene, LoadSceneMode.Additive);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsRepairing && Minigame.Instance != null && Minigame.Instance.won)
        {
            SceneManager.UnloadSceneAsync(_Repairing.MinigameScene);
            // This is cleared before the callback runs, so IsRepairing is already false inside it.
            _Repairing = null;
            _OnFinish(true);
        }
    }
}
