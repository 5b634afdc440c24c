/*
 * Invokes an inspector-configured UnityEvent once, in Start, on the component's first frame.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class StartEvent : MonoBehaviour
{
    [SerializeField]
    public OnStart onStart;

    private void Start()
    {
        onStart.Invoke();
    }

    private void Update()
    {

    }

    [System.Serializable]
    public class OnStart : UnityEvent { }
}
