/*
 * Exposes a read-only world position for anything that has one.
 */
using UnityEngine;

public interface ILocated
{
    Vector3 Position { get; }
}
