/*
 * Declares one call that sets a new way to a given IWalkable object.
 */
using UnityEngine;

public interface INavigator
{
    void SetNewWayToObject(IWalkable obj);
}
