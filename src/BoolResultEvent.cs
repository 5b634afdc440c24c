/*
 * Routes a bool to one of two inspector-set UnityEvents: onTrueResult for true, onFalseResult for
 * false.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoolResultEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent onTrueResult;
    [SerializeField] private UnityEvent onFalseResult;

    public void InvokeEvents(bool state)
    {
        if (state)
        {
            onTrueResult.Invoke();
        }
        else
        {
            onFalseResult.Invoke();
        }
    }
}
