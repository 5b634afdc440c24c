/*
 * Fires an inspector-configured UnityEvent each time the component or its object becomes enabled,
 * including the first activation, which happens before Start.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class EnableEvents : MonoBehaviour
{
    [SerializeField]
    private OnEnableEvent onEnable;

    private void OnEnable()
    {
        onEnable.Invoke();
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    [Serializable]
    public class OnEnableEvent : UnityEvent { }
}
