using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameDifficultyUIHandler : MonoBehaviour
{
    [Serializable]
    public class RequestDiffiltyChange : UnityEngine.Events.UnityEvent<GameDifficulties> { }
    [SerializeField] public RequestDiffiltyChange OnRequestDiffiltyChange;

    [SerializeField] private GameDifficulties handleDifficulty = GameDifficulties.Easy;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only a toggle turning on requests a change; turning off does nothing, so a toggle group's
    /// deselected member never overrides the newly selected difficulty.
    /// </summary>
    public void ToggleDifficulty(bool toggleState)
    {
        if (toggleState)
        {
            OnRequestDiffiltyChange.Invoke(handleDifficulty);
            return;
        }

    }
}
