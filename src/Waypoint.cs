/*
 * A node in the navigation graph. Its possibleWays are outgoing edges, drawn as gizmo arrows when
 * the waypoint is selected and returned to the navigator as candidate next targets.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class Waypoint : MonoBehaviour, IWayContainer, ILocated
{
    public Waypoint[] possibleWays;

    [SerializeField]
    private bool _isWarpPlace = true;

    public Vector3 Position { get { return transform.position; } }

    public bool IsWarpPlace { get { return _isWarpPlace; } }

    private void Start()
    {

    }

    private void Update()
    {
    }

    private void OnDrawGizmosSelected()
    {
        foreach(Waypoint wp in possibleWays)
        {
            // Arrows point from this waypoint to each neighbour, with their heads at the midpoint.
            DrawArrow.ForGizmo(transform.position, wp.transform.position - transform.position);
        }
    }

    public IWayContainer[] GetWays()
    {
        // Returns the array itself. With an empty array the navigator's random index is 0 and the
        // access throws.
        return possibleWays;
    }
}
