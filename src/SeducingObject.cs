/*
 * Marks an object that feeds the seduce meter and carries its per-object rates in settings. Two
 * state flags raise UnityEvents when set: seducing raises onSeduce on every set to true and
 * onSeduceEnd only on a change from true to false, while screaming raises onScreamer on every set
 * to true.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class SeducingObject : MonoBehaviour
{
    [Serializable]
    public class OnSeduce : UnityEvent { }
    
    [Serializable]
    public class OnSeduceEnd : UnityEvent { }
    
    [Serializable]
    public class OnScreamer : UnityEvent { }
    
    [Serializable]
    public class OnScreamerEnd : UnityEvent { }
    
    [SerializeField] private OnSeduce onSeduce;
    [SerializeField] private OnSeduceEnd onSeduceEnd;
    [SerializeField] private OnScreamer onScreamer;
    [SerializeField] private OnScreamerEnd onScreamerEnd;
    
    private bool _prevSeducingProcessState;
    private bool _inSeducingProcess;
    private bool _inScreamingProcess;

    public bool InSeducingProcess
    {
        get => _inSeducingProcess;
        set
        {
            // The previous value is kept so the end event fires only when seducing actually stops,
            // not when false is set twice in a row.
            _prevSeducingProcessState = _inSeducingProcess;
            _inSeducingProcess = value;
            if (InSeducingProcess)
            {
                onSeduce.Invoke();
            }
            else if(_prevSeducingProcessState && !InSeducingProcess)
                onSeduceEnd.Invoke();
        }
    }

    public bool InScreamingProcess
    {
        get => _inScreamingProcess;
        set
        {
            _inScreamingProcess = value;
            if (InScreamingProcess)
            {
                onScreamer.Invoke();
            }
        }
    }

    [SerializeField] public SeducingObjectSettings settings;
}
