using UnityEngine;

/// <summary>
/// Can be put at a navigation point at once.
/// </summary>
public interface IWarpable
{
    void WarpToPoint(IWayContainer point);
}
