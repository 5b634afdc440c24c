/*
 * Asset holding maximum energy (default 1000) and the per-second energy drain (default 1), set per
 * asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnergySettings", menuName = "CALLATIX/Energy/Settings")]
public class EnergySettings : ScriptableObject
{
    [SerializeField] public float maxEnergy = 1000;

    [SerializeField] public float perSecDecrement = 1;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
