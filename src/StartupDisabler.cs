/*
 * In Awake, deactivates every object that carries a DisableOnStart component, before those objects
 * run Start.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class StartupDisabler : MonoBehaviour
{
    private void Awake()
    {
        // FindObjectsOfType returns only components on active GameObjects, so objects that are
        // already inactive are skipped.
        DisableOnStart[] disablers = FindObjectsOfType<DisableOnStart>();

        foreach (DisableOnStart disabler in disablers)
        {
            disabler.gameObject.SetActive(false);
        }
    }

}
