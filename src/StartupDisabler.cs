using UnityEngine;
using Sirenix.OdinInspector;

public class StartupDisabler : MonoBehaviour
{
    /// <summary>
    /// FindObjectsOfType returns only active objects, so already inactive ones are untouched.
    /// </summary>
    private void Awake()
    {
        DisableOnStart[] allDtes = FindObjectsOfType<DisableOnStart>();

        foreach (DisableOnStart dte in allDtes)
        {
            dte.gameObject.SetActive(false);
        }
    }

}
