/*
 * Counts down from the settings' night time to zero, reporting the remaining seconds through
 * onTimeChange every frame and raising onTimeEnd when it reaches zero. SetTimerState(true)
 * restarts from the full time, stopping any countdown in progress; SetTimerState(false) stops
 * where it is without raising onTimeEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TimerManager : MonoBehaviour
{
    [Serializable] public class OnTimeChange : UnityEvent<float> {}
    [Serializable] public class OnTimeEnd : UnityEvent {}
    
    [SerializeField] TimerSettings settings;
    
    [SerializeField] private OnTimeChange onTimeChange;
    [SerializeField] private OnTimeEnd onTimeEnd;
    
    private Coroutine timerLink;
    private float timer;

    public float Timer
    {
        get { return timer; }
        set
        {
            timer = value;
            onTimeChange.Invoke(value);
        }
    }

    IEnumerator TimerBehavior()
    {
        Timer = settings.nightTime;
        while (Timer > 0)
        {
            yield return null;
            // The last step can go below zero: 0.01 minus a 0.02 s frame reports -0.01 before the
            // end event.
            Timer -= Time.deltaTime;
        }
        onTimeEnd.Invoke();
    }

    public void SetTimerState(bool state)
    {
        if (state)
            StartTimer();
        else
            StopTimer();
    }

    private void StopTimer()
    {
        if (timerLink != null)
        {
            StopCoroutine(timerLink);
            // Nulled so a second stop call does nothing.
            timerLink = null;
        }
    }

    private void StartTimer()
    {
        StopTimer();
        timerLink = StartCoroutine(TimerBehavior());
    }
}
