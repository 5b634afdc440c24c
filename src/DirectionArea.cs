/*
 * Redirects walkers that enter its trigger: a collider whose object carries an IWalkable gets
 * directingTo as its new target and is set walking.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(Collider))]
public class DirectionArea : SerializedMonoBehaviour
{
    [SerializeField]
    private IWayContainer directingTo;

    private void Start()
    {

    }

    private void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the collider's own object is searched, not its parents or children.
        IWalkable walkable = other.GetComponent<IWalkable>();
        if(walkable != null)
        {
            walkable.CurrentTarget = directingTo;
            walkable.IsWalk = true;
        }
    }
}
