/*
 * Applies a fixed, inspector-set rotation to a target on demand.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class RotationSetter : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    [SerializeField]
    private Vector3 rotation;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void Set()
    {
        // These are local angles, so the result is relative to the target's parent.
        target.localEulerAngles = rotation;
    }
}
