/*
 * Tracks scareable objects inside its trigger and, when ScareAll is called, scares all of them at
 * once. Each ScareAll empties the tracked list, so an object must leave and re-enter to be scared
 * again. When the area is not endless, a use counter limits the calls and reports each change
 * through onUseCountChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using Sirenix.OdinInspector;

[RequireComponent(typeof(Collider))]
public class ScareArea : MonoBehaviour
{
    [SerializeField]
    [HideReferenceObjectPicker]
    [InlineProperty]
    private DebugFlow debug;

    [SerializeField]
    private OnScareAll onScareAll;

    [HideIf("_isEndless", true)]
    [SerializeField]
    private OnUseCountChange onUseCountChange;
    [ShowInInspector]
    [ReadOnly]
    public List<IScareable> scareables = new List<IScareable>();
    [SerializeField]
    private bool _isEndless = true;
    [HideIf("_isEndless", true)]
    [SerializeField]
    private int _useCount = 2;

    public bool IsEndless
    {
        get { return _isEndless; }
        set { _isEndless = value; }
    }
    public int UseCount
    {
        get { return _useCount; }
        set {
            _useCount = value;
            // Fires on every assignment, including ScareAll's decrement.
            onUseCountChange.Invoke(UseCount);
        }
    }

    private void Start()
    {

    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        IScareable scareable = other.gameObject.GetComponent<IScareable>();
        if (scareable != null)
        {
            // Every trigger entry adds one entry, so an object entering through two colliders is
            // listed, and later scared, twice.
            scareables.Add(scareable);
            debug.print(other.name + " added to scareables");
        }
    }

    private void OnTriggerExit(Collider other)
    {

        IScareable scareable = other.gameObject.GetComponent<IScareable>();
        if (scareable != null)
        {
            scareables.Remove(scareable);
            debug.print(other.name + " removed from scareables");
        }
    }

    internal void ScareAll()
    {
        if(!IsEndless)
        {
            // Example: with a count of 2, the first two calls drop it to 1 and then 0 and scare.
            // The third call returns before scaring, clearing or invoking onScareAll.
            if (UseCount <= 0)
            return;

            UseCount--;
        }
        foreach (IScareable scareable in scareables)
        {
            scareable.Scare();
        }
        // Cleared after scaring so the next call does not scare the same objects again.
        scareables.Clear();
        onScareAll.Invoke();
    }

    [Serializable]
    public class OnScareAll : UnityEvent { }

    [Serializable]
    public class OnUseCountChange : UnityEvent<int> { }
}
