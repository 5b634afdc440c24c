using System;
using UnityEngine;
using UnityEngine.Events;

public class BoolStateEvent : MonoBehaviour
{
    [Serializable]
    public class OnStateChange : UnityEvent<bool> { }
    [SerializeField] private bool state;
    [SerializeField] private OnStateChange onStateChange;


    /// <summary>
    /// Every assignment fires onStateChange, even when the value is unchanged.
    /// </summary>
    public bool State {
        get { return state; }
        set
        {
            state = value;
            onStateChange.Invoke(State);
        }
    }

    public void SwitchState()
    {
        State = !State;
    }

    /// <summary>
    /// Stores the inverse of the input, for example to show something when a check is false.
    /// </summary>
    public void SetStateReverse(bool state)
    {
        State = !state;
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
