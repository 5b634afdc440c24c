/*
 * Holds the length of one night's countdown, in seconds.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "TimerSettings", menuName = "CALLATIX/Timer/Settings")]
public class TimerSettings : ScriptableObject
{
    [SerializeField] public float nightTime = 150; // In Sec
}
