using UnityEngine;

/// <summary>
/// Marks a scene manager.
/// </summary>
public interface IManager
{
}
