/*
 * Mirrors the money value from an IMoney implementation into every assigned Text. It subscribes to
 * OnMoneyChanged while enabled and unsubscribes on disable. Start writes the current value once,
 * because no change event has fired yet. Null entries in moneyFields are skipped.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneyUIHandler : SerializedMonoBehaviour
{
    [SerializeField] private List<Text> moneyFields;
    [SerializeField] private IMoney moneyImplementation;

    private float lastValue;

    private void OnEnable() {
        moneyImplementation.OnMoneyChanged += SetMoneyFields;
    }
    private void OnDisable() {
        moneyImplementation.OnMoneyChanged -= SetMoneyFields;
    }

    private void SetMoneyFields(int money)
    {
        foreach (Text field in moneyFields)
        {
            if(field != null)
            {
                field.text = money.ToString();
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        SetMoneyFields(moneyImplementation.Money);
    }
}
