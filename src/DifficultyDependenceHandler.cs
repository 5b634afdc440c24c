/*
 * Maps difficulties to UnityEvents configured in the inspector and invokes the one matching either
 * a difficulty passed in or one stored earlier through SavedDif.
 */
using System;
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DifficultyDependenceHandler : MonoBehaviour
{
    [SerializeField] private List<DependenceEvent> handleEvents;
    
    private GameDifficulties savedDif;

    
    public GameDifficulties SavedDif
    {
        get { return savedDif; }
        set { savedDif = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HandleDependencies(GameDifficulties dif)
    {
        // Find returns the first matching entry or null, so later duplicates are ignored and a
        // difficulty with no entry does nothing.
        DependenceEvent e = handleEvents.Find(x => x.handleDif == dif);
        if(e != null) e.action.Invoke();
    }
    public void HandleDependencies()
    {
        // Uses savedDif, which holds the enum's default value until SavedDif is assigned.
        DependenceEvent e = handleEvents.Find(x => x.handleDif == savedDif);
        if(e != null) e.action.Invoke();
    }

    [Serializable]
    public class DependenceEvent
    {
        public GameDifficulties handleDif;
        public UnityEvent action;
    }
}   
