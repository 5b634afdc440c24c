/*
 * Drives walkers across a graph of Waypoint components found under one container. Walkers are
 * registered as a batch: each is warped to a random warp-enabled waypoint and given one of that
 * waypoint's neighbours as its target. Every frame, walkers that report needing a new way get a
 * random neighbour of their current target. All random waypoint picks share previousRandomPoint,
 * so two consecutive picks, including those made during warps, never return the same waypoint.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class NavigationManager : MonoBehaviour, IManager, INavigator
{
    [SerializeField]
    [HideReferenceObjectPicker]
    [InlineProperty]
    private DebugFlow debug;

    [SerializeField]
    private GameObject waypointsHierarchyContainer;

    private List<Waypoint> waypoints = null;
    private IWayContainer previousRandomPoint;
    
    private List<IWalkable> walkableElements = new List<IWalkable>();

    private void Awake()
    {
        // GetComponentsInChildren skips inactive waypoints by default and also includes a Waypoint
        // on the container itself.
        waypoints = waypointsHierarchyContainer.GetComponentsInChildren<Waypoint>().ToList();
    }

    private void Start()
    {

    }

    private void Update()
    {
        foreach(IWalkable walkable in walkableElements)
        {
            // While a walker keeps this flag set, it gets a fresh random neighbour of its current
            // target every frame.
            if (walkable.IsRequireNewWay)
                SetNewWayToObject(walkable);
        }
    }

    private IWayContainer GetRandomWaypoint()
    {
        IWayContainer nextPoint;

        do
        {
            // Random.Range with ints excludes the upper bound, so with 4 waypoints the index runs
            // from 0 to 3.
            nextPoint = waypoints[UnityEngine.Random.Range(0, waypoints.Count)];
        } while (nextPoint == previousRandomPoint);

        previousRandomPoint = nextPoint;

        return nextPoint;
    }

    public void WarpObjectToRandomWaypoint(IWarpable obj)
    {
        IWayContainer newPoint;

        // Retries random picks until one allows warping; each retry also updates
        // previousRandomPoint.
        do
        {
            newPoint = GetRandomWaypoint();
        } while (!newPoint.IsWarpPlace);

        obj.WarpToPoint(newPoint);

        // A warped walker gets the warp point as its current target, which SetNewWayToObject then
        // reads.
        if(obj is IWalkable walkable)
        {
            walkable.CurrentTarget = newPoint;
        }
    }

    public void WarpObjectToRandomWaypoint(GameObject obj)
    {
        IWarpable warpable = obj.GetComponentInChildren<IWarpable>();
        if(warpable != null)
        {
            WarpObjectToRandomWaypoint(warpable);
        }
            else
        {
            debug.print("Sended object has not an IWarpable implementation");
        }
    }

    public void SetNewWayToObject(GameObject obj)
    {
        IWalkable walkable = obj.GetComponentInChildren<IWalkable>();
        if (walkable != null)
        {
            SetNewWayToObject(walkable);
        }
        else
        {
            debug.print("Sended object has not an IWalkable implementation");
        }
    }

    public void SetNewWayToObject(IWalkable obj)
    {
        // Picks uniformly among the current target's outgoing ways and leaves the walker's IsWalk
        // state unchanged.
        IWayContainer[] ways = obj.CurrentTarget.GetWays();
        IWayContainer newWay = ways[UnityEngine.Random.Range(0, ways.Length)];
        obj.CurrentTarget = newWay;
    }

    public void SetDestinationToRandomWalkable(GameObject obj)
    {
        IWayContainer destination = obj.GetComponentInChildren<IWayContainer>();
        if(destination != null)
        {
            SetDestinationToRandomWalkable(destination);
        }
            else
        {
            debug.print("Sended object has not an IWayContainer implementation");
        }
        
    }

    public void SetDestinationToRandomWalkable(IWayContainer destination)
    {
        // Any registered walker may be chosen, including one already heading somewhere. Its target
        // is overwritten and walking is switched on.
        IWalkable walkable = walkableElements[UnityEngine.Random.Range(0, walkableElements.Count)];
        walkable.CurrentTarget = destination;
        walkable.IsWalk = true;
    }

    public void SetNewWalkableElements(IWalkable[] objs)
    {
        // The list is replaced, not appended to, so earlier walkers stop receiving new ways from
        // Update.
        walkableElements.Clear();
        walkableElements.AddRange(objs);
        foreach (IWalkable walkable in objs)
        {
            InitWalkableElement(walkable);
        }
    }

    public void InitWalkableElement(IWalkable obj)
    {
        // Order matters: the warp sets CurrentTarget to the warp point, and the new way is then
        // chosen among that point's neighbours.
        WarpObjectToRandomWaypoint(obj);
        SetNewWayToObject(obj);
    }
}
