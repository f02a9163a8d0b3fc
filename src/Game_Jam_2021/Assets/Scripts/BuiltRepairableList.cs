/*
 * Keeps one UI indicator for each repaired item type whose count is above zero. Each frame it
 * polls Player.Instance.repairedItems to create, update or remove indicators.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BuiltRepairableList : MonoBehaviour
{
    Dictionary<Repairable, TextMeshProUGUI> _Indicators;
    [SerializeField]
    GameObject _IndicatorPrefab;
    // Start is called before the first frame update
    void Start()
    {
        _Indicators = new Dictionary<Repairable, TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var kvp in Player.Instance.repairedItems)
        {
            var rep = kvp.Key;
            var num = kvp.Value;
            var isInDictionary = _Indicators.ContainsKey(rep);
            if (num > 0 && !isInDictionary)
            {
                var newObj = Instantiate(_IndicatorPrefab);
                newObj.transform.SetParent(transform, false);
                var text = newObj.GetComponentInChildren<TextMeshProUGUI>();
                newObj.GetComponentInChildren<UnityEngine.UI.Image>().sprite = rep.PreviewImage;

                _Indicators.Add(rep, text);
            }
            else if (num == 0 & isInDictionary)
            {
                // Removal destroys the text's parent, so the text must sit directly under the
                // indicator root; the return leaves the remaining items until the next frame.
                Destroy(_Indicators[rep].transform.parent.gameObject);
                _Indicators.Remove(rep);
                return;
            }
            if (_Indicators.ContainsKey(rep))
            {
                // For example, a count of 2 shows x2.
                _Indicators[rep].text = string.Format("x{0}",num);
            }
        }
    }
}
