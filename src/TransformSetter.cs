/*
 * Snaps this object's world position and rotation to another transform. When parenting is on, it
 * also makes the object a child so it follows that transform afterwards.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TransformSetter : MonoBehaviour
{
	[SerializeField] private bool parenting = true;
	
	private void Start()
	{

	}

	private void Update()
	{

	}

	public void SetTransformByAnother(Transform another)
	{
		transform.position = another.position;
		transform.rotation = another.rotation;
		if(parenting)
		{
			// Set after copying the pose; assigning parent keeps the world pose, so the object
			// stays where it was just placed.
			transform.parent = another;
		}
	}
}
