using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Walks from waypoint to waypoint and raises onScare when scared.
/// </summary>
public class Enemy : MonoBehaviour, IWalkable, IScareable
{
    [Serializable]
    public class OnScare : UnityEvent { }

    [SerializeField] private bool isWalk = true;
    [SerializeField] private float speed = 1;
    [SerializeField] private OnScare onScare;

    public IWayContainer CurrentTarget { get; set; }

    public bool IsWalk { set => isWalk = value; }

    /// <summary>
    /// True once the enemy walks and stands on its target.
    /// </summary>
    public bool IsRequireNewWay => isWalk && CurrentTarget is ILocated target && transform.position == target.Position;

    void Update()
    {
        if (isWalk && CurrentTarget is ILocated target)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.Position, speed * Time.deltaTime);
        }
    }

    public void WarpToPoint(IWayContainer point)
    {
        transform.position = ((ILocated)point).Position;
    }

    public void Scare()
    {
        onScare.Invoke();
    }
}
