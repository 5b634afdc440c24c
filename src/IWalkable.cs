using UnityEngine;

/// <summary>
/// Walks toward its current target and asks for a new way once it arrives.
/// </summary>
public interface IWalkable : IWarpable
{
    IWayContainer CurrentTarget { get; set; }
    bool IsWalk { set; }
    bool IsRequireNewWay { get; }
}
