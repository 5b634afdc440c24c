/*
 * Collects every loaded instance of a component type, including inactive ones. It also tests
 * whether a camera has an unobstructed view of the centre of an object's first child renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CALLATIXExtensions {

	public static List<T> GetAllObjectsInScene<T>() where T : MonoBehaviour
	{
		List<T> objectsInScene = new List<T>();

		foreach (T go in Resources.FindObjectsOfTypeAll<T>())
		{
			// FindObjectsOfTypeAll also returns prefab assets and hidden objects. Only hide flags
			// exactly equal to one of these two values are skipped.
			if (go.hideFlags == HideFlags.NotEditable || go.hideFlags == HideFlags.HideAndDontSave)
				continue;

			objectsInScene.Add(go);
		}

		return objectsInScene;
	}

	public static bool IsInView(this Camera origin, GameObject toCheck)
	{
		Vector3 pointOnScreen = origin.WorldToScreenPoint(toCheck.GetComponentInChildren<Renderer>().bounds.center);

		// A negative z means the centre lies behind the camera.
		if (pointOnScreen.z < 0)
		{
			return false;
		}

		if ((pointOnScreen.x < 0) || (pointOnScreen.x > Screen.width) ||
			(pointOnScreen.y < 0) || (pointOnScreen.y > Screen.height))
		{
			return false;
		}

		RaycastHit hit;

		// The target counts as visible when the line hits nothing, or when the first thing it hits
		// has the same name as the target.
		if (Physics.Linecast(origin.transform.position, toCheck.GetComponentInChildren<Renderer>().bounds.center, out hit))
		{
			if (hit.transform.name != toCheck.name)
			{
				return false;
			}
		}

		return true;
	}
}
