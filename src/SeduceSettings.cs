/*
 * Holds the seduce meter's tuning: its maximum, the per-second drain at rest, the screamer check
 * interval, the meter jump on a screamer, and a tween duration.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "SeduceSettings", menuName = "CALLATIX/Seduce/SeduceSettings")]
public class SeduceSettings : ScriptableObject
{
    [SerializeField] public float maxSeduce = 100;
    [SerializeField] public float restDecrementer = 3;
    [SerializeField] public float screamerCheckDelay = 1;
    [SerializeField] public float onScreamerSeduceIncrement = 20;
    
    [InfoBox("For visual behavior")]
    [SerializeField] public float seduceDecrementionTime = 5;
}
