/*
 * Per-object rates, per second, added to the seduce meter and the screamer chance while the object
 * is visible.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "SeducingObject", menuName = "CALLATIX/Seduce/SeducingObject")]
public class SeducingObjectSettings : ScriptableObject
{
    [SerializeField] public float seduceIncrementer = 4;
    [SerializeField] public float screamerChanceIncrementer = 8;
}
