using UnityEngine;

/// <summary>
/// A point of the navigation graph with the ways leading on from it.
/// </summary>
public interface IWayContainer
{
    IWayContainer[] GetWays();
    bool IsWarpPlace { get; }
}
