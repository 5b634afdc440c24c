using Sirenix.OdinInspector;
using UnityEngine;

public class AnimatorTriggerSetter : MonoBehaviour
{
    [SerializeField] private string triggerName;
    [SerializeField] private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Fires the configured trigger on the assigned animator, for wiring from events.
    /// </summary>
    public void SetTrigger()
    {
        animator.SetTrigger(triggerName);
    }
}
