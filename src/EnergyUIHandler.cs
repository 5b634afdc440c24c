/*
 * Shows energy on a slider whose maximum comes from EnergySettings; other code sets the current
 * value through the write-only ProgressBar property.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyUIHandler : MonoBehaviour
{
    [SerializeField] private Slider progressBar;

    [SerializeField] private EnergySettings settings;

    public float ProgressBar { set => progressBar.value = value; }

    void Awake()
    {
        progressBar.maxValue = settings.maxEnergy;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
