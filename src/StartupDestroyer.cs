/*
 * At scene start, destroys the object of every enabled DestroyOnStart component, including
 * components on inactive objects.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class StartupDestroyer : MonoBehaviour
{
	private void Start()
	{
		DestroyOnStart[] destroyers = CALLATIXExtensions.GetAllObjectsInScene<DestroyOnStart>().ToArray();

		foreach (DestroyOnStart destroyer in destroyers)
		{
			// Only the component's enabled flag is checked, not whether its object is active.
			if (destroyer.enabled)
			{
				DestroyObject(destroyer.gameObject);
			}
		}
	}
}
