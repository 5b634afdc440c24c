/*
 * Fires one animator trigger when the state is entered, when it is exited, or the first time its
 * normalized time reaches 1. In a looping state, normalized time keeps growing past 1.
 * animationEndedOnce is cleared on every enter and set once the end is reached, so the end trigger
 * fires once per visit instead of on every update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimatorTriggerRequestBehavior : StateMachineBehaviour
{
    [SerializeField] private string triggerName;
    [SerializeField] private AnimatorActionType actionTime;

    private bool animationEndedOnce = false;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animationEndedOnce = false;
        if (actionTime == AnimatorActionType.OnStateEnter)
        {
            animator.SetTrigger(triggerName);
   
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var normalizedTime = stateInfo.normalizedTime;

        if (normalizedTime >= 1.0f)
        {
            if (actionTime == AnimatorActionType.OnAnimationEnd && !animationEndedOnce)
            {
                animator.SetTrigger(triggerName);
            }
            animationEndedOnce = true;
        }
    }



    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (actionTime == AnimatorActionType.OnStateExit)
        {
            animator.SetTrigger(triggerName);
        }
    }


}
