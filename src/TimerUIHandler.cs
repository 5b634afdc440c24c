/*
 * Shows the countdown on a slider whose maximum is set once, on Awake, to the night length.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerUIHandler : MonoBehaviour
{
    [SerializeField] private Slider progressBar;
    [SerializeField] TimerSettings settings;

    public float ProgressBar { set => progressBar.value = value; }

    private void Awake()
    {
        progressBar.maxValue = settings.nightTime;
    }
}
