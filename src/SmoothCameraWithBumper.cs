/*
 * An empty component with no state and no behaviour beyond bare Unity hooks.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class SmoothCameraWithBumper : MonoBehaviour {

	private void Start()
	{

	}

	private void Update()
	{

	}
}
