using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Maps a night number to a bool, optionally inverted, for example to drive behaviour that only
/// differs on one night.
/// </summary>
public class GameNightCheck : MonoBehaviour
{
    [Serializable]
    public class OnNightCheck : UnityEngine.Events.UnityEvent<bool> { }
    [SerializeField] private OnNightCheck onNightCheck;

    [SerializeField] private bool isReversedBoolResult;
    [SerializeField] private int nightToCheck = 5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CheckNight(int night)
    {
        bool cur = night == nightToCheck;
        onNightCheck.Invoke(isReversedBoolResult? !cur: cur);
    }
}
