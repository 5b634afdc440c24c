using UnityEngine;

/// <summary>
/// Marks a place where the player's camera can stand.
/// </summary>
public class CameraPoint : MonoBehaviour
{
}
