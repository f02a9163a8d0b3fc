/*
 * Holds the single player's health, collected ingredients, repaired item counts and score, and
 * ends the game on death or after three deliveries. OnTryConsumeRepairable spends the ingredients
 * in resources, either at once for healing or, for building, only after the repair minigame
 * reports success. Built items are counted in repairedItems and removed by GiveItem, which raises
 * the score. Damage is ignored while the timer set by Invincible is running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public static Player Instance { get; private set; }

    private void OnEnable()
    {
        // A second enabled Player disables itself instead of replacing Instance, so Instance stays
        // the first one.
        if (Instance == null)
            { Instance = this; }
        else
        {
            Debug.LogWarning("Multiple Players in the Scene!  Disabling one of them.",this);
            enabled = false;
        }
    }
    private void OnDisable()
    {
        // Only the current instance clears Instance, so disabling a duplicate leaves the first one
        // registered.
        if(Instance == this)
        {
            Instance = null;
        }
    }

    [SerializeField]
    private string UISceneName = "UI";
    public int healthFromRepair = 2;
    public int repairScrapCost = 3;
    public int score = 0;
    public float invincibleTime = 1.0f;
    private float currentITime = 0f;
    [SerializeField]
    private int _MaxHealth = 10;
    public int MaxHealth => _MaxHealth;
    [System.NonSerialized]
    public int health;
    public Dictionary<Ingredient, int> resources = new Dictionary<Ingredient, int>();
    public Dictionary<Repairable, int> repairedItems = new Dictionary<Repairable, int>();
    [System.NonSerialized]
    public NPC ClosestNPC;
    public AudioSource hurtSound;
    public AudioSource dodgeSound;
    public AudioSource repairComplete1;
    public AudioSource repairComplete2;
    public AudioSource repairComplete3;
    AudioSource[] repairComplete;
    public AudioSource wilhelmScream;

    private void Start()
    {
        bool sceneAlreadyLoaded = false;
        // Adds the UI scene on top of the current one unless a loaded scene already has that name.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            Scene scene = SceneManager.GetSceneAt(i);
            if (scene.name.Equals(UISceneName))
            {
                sceneAlreadyLoaded = true;
            }
        }
        if (!sceneAlreadyLoaded)
        {
            SceneManager.LoadScene(UISceneName, LoadSceneMode.Additive);
        }
        // The sound array exists only when all three clips are assigned, which keeps the index 0
        // to 2 picked in OnTryConsumeRepairable valid.
        if(repairComplete1 && repairComplete2 && repairComplete3)
        {
            repairComplete = new AudioSource[3] { repairComplete1, repairComplete2, repairComplete3 };
        }
        health = MaxHealth;
        ToonStandardConfiguration.Instance.RefreshShaderDefines();
    }

    // Update is called once per frame
    void Update()
    {
        if (currentITime > 0)
        {
            currentITime -= Time.deltaTime;
        }
        // Three deliveries through GiveItem reach this check; LoadScene in single mode replaces
        // the scenes now open.
        if (score >= 3)
        {
            //Start the cutscene for winning!
            SceneManager.LoadScene("VictoryScene");
        }

    }

    public bool OnTryConsumeRepairable(Repairable rep, bool forHealth)
    {
        // Every ingredient is checked before anything is spent, so a failed call returns false and
        // changes nothing.
        foreach(var el in rep.Recipe)
        {
            if (!resources.ContainsKey(el.ingredient) || resources[el.ingredient] < el.count)
            {
                return false;
            }
        }

        if (forHealth)
        {
            // Healing is capped: with health 9, healthFromRepair 2 and MaxHealth 10, health
            // becomes 10.
            health = Mathf.Min(MaxHealth, health + healthFromRepair);
            foreach (var el in rep.Recipe)
            {
                resources[el.ingredient] -= el.count;
            }
            if (repairComplete != null)
            {
                repairComplete[Random.Range(0, 3)].Play();
            }
        }
        else
        {
            //start the Minigame for this item
            UIManager.Instance.FastSelector.SelectorOpen = false;
            // The method returns true as soon as the minigame starts; ingredients are deducted
            // later, and only if the minigame passes true to this callback.
            System.Action<bool> callback = fin =>
            {
                if (fin)
                {
                    foreach (var el in rep.Recipe)
                    {
                        resources[el.ingredient] -= el.count;
                    }
                    if (!repairedItems.ContainsKey(rep))
                    {
                        repairedItems.Add(rep, 0);
                    }
                    repairedItems[rep]++;
                }
            };
            UIManager.Instance.Minigames.OnStartRepair(rep, callback);
        }
        return true;
    }

    private void TryGiveNPC()
    {
        // Looks for colliders within 5 units on layer 12 only, and uses just the first one found.
        var cols = Physics.OverlapSphere(transform.position, 5, 1 << 12);
        if (cols.Length == 0)
        {
            return;
        }
        var npc = cols[0].gameObject.GetComponent<NPC>();
        if (npc != null)
        {
            // GiveItem decrements without checking, so the count has to be above zero here.
            if (repairedItems.ContainsKey(npc.itemType) && repairedItems[npc.itemType] > 0)
            {
                GiveItem(npc.itemType);
                npc.Fade();
            }
        }
    }

    //end the game
    public void Die()
    {
        if (wilhelmScream)
        {
            wilhelmScream.Play();
        }
        SceneManager.LoadScene("GameOverScene");
    }

    void Fire()
    {

    }

    public void GiveItem(Repairable itemType)
    {
        repairedItems[itemType]--;
        score++;
    }
    public void Invincible()
    {
        currentITime = invincibleTime;
    }

    /// <summary>
    /// Damage does not start the invincibility window itself; Invincible has to be called for that.
    /// </summary>
    public void Damage(int amount)
    {
        if (currentITime <= 0)
        {
            if (hurtSound)
            {
                hurtSound.Play();
            }
            health -= amount;
            if (health <= 0)
            {
                Die();
            }
        }
        else
        {
            if (dodgeSound)
            {
                dodgeSound.Play();
            }
        }
    }
}
