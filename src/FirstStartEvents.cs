/*
 * Invokes onFirstStart the first time this component starts in a given scene, and records that in
 * a stored boolean keyed by the active scene's name.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FirstStartEvents : MonoBehaviour
{
    [SerializeField] private OnFirstStart onFirstStart;

    [ShowInInspector] 
    public bool FirstStartHappened
    {
        // A scene named Menu gives the key firstStartMenu, so each scene keeps its own flag.
        get => PlayerPrefsElite.GetBoolean("firstStart" + SceneManager.GetActiveScene().name);
        set => PlayerPrefsElite.SetBoolean("firstStart" + SceneManager.GetActiveScene().name, value);
    }
    
    [Serializable]
    public class OnFirstStart : UnityEvent
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        if (FirstStartHappened == false)
        {
            onFirstStart.Invoke();
            FirstStartHappened = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
