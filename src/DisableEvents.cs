using System;
using UnityEngine;
using UnityEngine.Events;

public class DisableEvents : MonoBehaviour
{

    [Serializable]
    public class OnDisableEvent : UnityEvent { }
    [SerializeField] private OnDisableEvent onDisable;

    /// <summary>
    /// Fires on disable and also when the object is destroyed while active.
    /// </summary>
    void OnDisable()
    {
        onDisable.Invoke();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
