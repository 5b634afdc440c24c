/*
 * Holds one active ScareArea at a time and reports its state through three UnityEvents that are
 * wired in the inspector. Setting an area signals true and publishes its use count, or -1 when the
 * area is endless; clearing it signals false. ScareActiveArea forwards to the area's ScareAll, so
 * an area must be set before it is called.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class ScareManager : MonoBehaviour
{
    [Serializable]
    public class OnScareArea : UnityEvent<bool> {};
    
    [Serializable]
    public class OnScareAreaUseCountSet : UnityEvent<int> {};
    
    [Serializable]
    public class OnAvailableScareCast : UnityEvent<bool> {};
    
    [SerializeField] private OnScareArea onScareArea;
    [InfoBox("Will invoke with -1 on endless scareArea")]
    [SerializeField] private OnScareAreaUseCountSet onScareAreaUseCountSet;
    [SerializeField] private OnAvailableScareCast onAvailableScare;

    [SerializeField] private List<ScareArea> areas;
    [ShowInInspector] [ReadOnly] private ScareArea activeArea;
    
    // Start is called before the first frame update
    void Start()
    {
        onAvailableScare.Invoke(false);
    }

    private void Update()
    {
        // A scare is available only when the area has at least one scareable and is either endless
        // or has uses left. With no area set, nothing is sent, so the last reported value stays
        // until the next area is set.
        if (activeArea != null) onAvailableScare.Invoke(activeArea.scareables.Count > 0 && 
            (activeArea.IsEndless || activeArea.UseCount > 0));
    }

    public void SetActiveScareArea(ScareArea area)
    {
        activeArea = area;
        
        onScareArea.Invoke(true);
        if(activeArea.IsEndless)
            onScareAreaUseCountSet.Invoke(-1);
        else
            onScareAreaUseCountSet.Invoke(activeArea.UseCount);
    }

    public void ClearActiveScareArea()
    {
        activeArea = null;
        onScareArea.Invoke(false);
    }

    public void ScareActiveArea()
    { 
        activeArea.ScareAll();
    }
}
