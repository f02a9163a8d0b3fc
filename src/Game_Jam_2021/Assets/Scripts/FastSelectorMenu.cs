/*
 * Runs the scrolling inventory bar of craftable items and the ingredient list for the selected
 * item. OnPickUpRepairable adds a selector button under the craftable root, and each selector
 * reports its selection through OnChangeSelected. Update toggles the bar with Y, closes it with B,
 * and slides the root so the selected button lines up with the root's anchor point. The open state
 * lives in the animator's Enabled bool.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

[RequireComponent(typeof(Animator),typeof(RectTransform))]
public class FastSelectorMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject _CraftableItemSelectorPrefab;
    [SerializeField]
    RectTransform _CraftableSetRoot;

    [SerializeField]
    private GameObject _IngredientIndicatorPrefab;
    [SerializeField]
    private RectTransform _IngredientSetRoot;

    [SerializeField]
    private TMP_Text _SelectedItemText;

    [SerializeField]
    private Animator _InventoryIndicator;
    static private int _InventoryEnabledHash = Animator.StringToHash("InventoryEnabled");
    static private int _ButtonDisplayEnabledHash = Animator.StringToHash("ButtonDisplayEnabled");

    int _EnabledHash;
    Animator _Animator;

    private CraftableItemSelector _CurrentSelected;

    /// <summary>
    /// Reads and writes the animator bool, so it works only after Start has cached the animator and
    /// the hash.
    /// </summary>
    public bool SelectorOpen
    {
        get
        {
            return _Animator.GetBool(_EnabledHash);
        }
        set
        {
            // An empty inventory keeps the bar closed whatever value is set; opening selects the
            // first button if nothing is selected, and closing clears the selection.
            bool newIsOpen = InventoryEmpty ? false : value;
            _Animator.SetBool(_EnabledHash, newIsOpen);
            if (newIsOpen)
            {
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    EventSystem.current.SetSelectedGameObject(_CraftableSetRoot.GetChild(0).gameObject);
                }
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }

    public bool InventoryEmpty => _CraftableSetRoot.childCount == 0;

    public void OnPickUpRepairable(Repairable r)
    {
        // Emptiness is read before the new button is added, because afterwards the root always has
        // a child.
        bool empty = InventoryEmpty;

        GameObject newCraftableSelector = Instantiate(_CraftableItemSelectorPrefab);
        Transform newCSTransform = newCraftableSelector.transform;
        newCSTransform.SetParent(_CraftableSetRoot,false);
        newCSTransform.localPosition = Vector3.zero;
        newCSTransform.localRotation = Quaternion.identity;
        newCraftableSelector.GetComponent<CraftableItemSelector>().Init(r);

        if (empty)
        {
            EventSystem.current.SetSelectedGameObject(newCraftableSelector);
        }
    }

    public void OnChangeSelected(CraftableItemSelector sel)
    {
        _CurrentSelected = sel;
        _SelectedItemText.text = sel.ThisRepairable.Name;
        // Destroy takes effect at the end of the frame, so removing children here does not disturb
        // this loop.
        foreach (Transform t in _IngredientSetRoot)
        {
            Destroy(t.gameObject);
        }

        foreach (RecipeElement el in sel.ThisRepairable.Recipe)
        {
            var newIngredientIndicator = Instantiate(_IngredientIndicatorPrefab);
            newIngredientIndicator.transform.SetParent(_IngredientSetRoot.transform, false);
            newIngredientIndicator.GetComponentInChildren<TextMeshProUGUI>().text = string.Format("x{0}", el.count);
            newIngredientIndicator.GetComponentInChildren<Image>().sprite = el.ingredient.Icon;
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        _EnabledHash = Animator.StringToHash("Enabled");
        _Animator = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
        _InventoryIndicator.SetBool(_InventoryEnabledHash, !InventoryEmpty);
        _InventoryIndicator.SetBool(_ButtonDisplayEnabledHash, !(SelectorOpen || Minigame.Instance != null));
        // Y is ignored while a repair minigame is running.
        if (!UIManager.Instance.Minigames.IsRepairing)
        {
            if (InputManager.GetY())
            {
                SelectorOpen = !SelectorOpen;
            }
        }

        // Unity's null check also treats a destroyed selector as null, so a used button stops the
        // scrolling.
        if (_CurrentSelected != null && !InventoryEmpty)
        {
            Vector2 targetPosition = _CraftableSetRoot.anchoredPosition;

            float targetX = -_CurrentSelected.rt.anchoredPosition.x;
            float distance = Mathf.Abs(targetPosition.x - targetX);

            // Speed rises from 10 to 600 units per second as the gap grows to 30 units; for a gap
            // of 90 and a 0.016 s frame the step is 9.6, and the Min below keeps the step from
            // overshooting.
            float speed = Mathf.Lerp(10, 600, Mathf.Min(distance / 30, 1)) * Time.deltaTime;

            speed = Mathf.Min(distance, speed);
            targetPosition.x -= (Mathf.Sign(targetPosition.x - targetX) * speed);

            _CraftableSetRoot.anchoredPosition = targetPosition;
        }

        if (SelectorOpen && InputManager.GetB())
        {
            SelectorOpen = false;
        }
    }
}
