/*
 * One selectable button in the fast selector, standing for a carried Repairable. While it is
 * selected, X spends the recipe at once for healing, while A only checks the ingredients and marks
 * the item to be built. The build itself starts in OnUseAnimationFinish, after selection has moved
 * on and before the button destroys itself. Consumed stops further input while the use animation
 * plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
[RequireComponent(typeof(Button), typeof(Animator))]
public class CraftableItemSelector : MonoBehaviour, ISelectHandler
{
    private Repairable _ThisRepairable;
    public Repairable ThisRepairable => _ThisRepairable;

    [SerializeField]
    private Image _PreviewImage;

    private Button _Button;
    private Animator _Animator;

    private bool Consumed = false;
    private bool WillBuild = false;

    public RectTransform rt { get; private set; }
    /// <summary>
    /// Sets the repairable this button stands for; other code reads it through ThisRepairable.
    /// </summary>
    public void Init(Repairable rep)
    {
        _ThisRepairable = rep;
        _PreviewImage.sprite = _ThisRepairable.PreviewImage;
    }
    public void OnSelect(BaseEventData eventData)
    {
        UIManager.Instance.FastSelector.OnChangeSelected(this);
    }
    public void OnUseAnimationFinish()
    {
        Button button = GetComponent<Button>();
        // Selection moves to the left neighbour, else to the right one; with neither, this was the
        // last item and the menu is closed.
        Selectable left = button.FindSelectableOnLeft();
        Selectable right = button.FindSelectableOnRight();

        if (left != null)
        {
            EventSystem.current.SetSelectedGameObject(left.gameObject);
        }
        else if (right != null)
        {
            EventSystem.current.SetSelectedGameObject(right.gameObject);
        }
        else
        {
            UIManager.Instance.FastSelector.SelectorOpen = false;
        }


        // Building goes through OnTryConsumeRepairable with forHealth false, which checks the
        // ingredients again and starts the minigame.
        if (WillBuild)
        {
            Player.Instance.OnTryConsumeRepairable(ThisRepairable, false);
        }

        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        // rt is set here, and FastSelectorMenu reads it in Update to scroll this button into view.
        rt = GetComponent<RectTransform>();
        _Button = GetComponent<Button>();
        _Animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Consumed)
        {
            // Only the selected button reacts, so one press affects one item.
            if (EventSystem.current.currentSelectedGameObject == this.gameObject)
            {
                if (InputManager.GetX())
                {
                    //we know it's in range
                    if (Player.Instance.OnTryConsumeRepairable(ThisRepairable, true))
                    {
                        Consumed = true;
                        Debug.Log("Consumed Craftable [Health]: " + ThisRepairable.Name);
                        _Animator.SetTrigger("ConsumeHealth");
                    }
                    else
                    {
                        Debug.Log("Failed to consume craftable [Health]: " + ThisRepairable.Name);
                        _Animator.SetTrigger("CannotConsume");
                    }
                }
                else if (InputManager.GetA())
                {
                    // This check matches the one in OnTryConsumeRepairable but spends nothing; the
                    // cost is taken only if the repair minigame succeeds.
                    bool canRepair = true;
                    Player p = Player.Instance;
                    foreach (var el in ThisRepairable.Recipe)
                    {
                        if (!p.resources.ContainsKey(el.ingredient) || p.resources[el.ingredient] < el.count)
                        {
                            canRepair = false;
                        }
                    }
                    if (canRepair)
                    {
                        Consumed = true;
                        Debug.Log("Consumed Craftable [Build]: " + ThisRepairable.Name);
                        _Animator.SetTrigger("ConsumeBuild");
                        WillBuild = true;
                    }
                    else
                    {
                        Debug.Log("Failed to consume craftable [Build]: " + ThisRepairable.Name);
                        _Animator.SetTrigger("CannotConsume");
                    }
                }
            }
        }
    }
}
