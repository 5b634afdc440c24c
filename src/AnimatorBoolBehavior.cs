/*
 * Sets one animator bool parameter from a state machine behaviour at a chosen moment: on entering
 * the state, the first time its normalized time reaches 1, or on leaving it. The value is either
 * the fixed boolValue or a coin flip. Random.Range(0, 2) returns only 0 or 1 because the int
 * overload excludes its upper bound. animationEndedOnce is reset on each enter, so the end action
 * runs once per visit rather than on every later update of a looping state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

public class AnimatorBoolBehavior : StateMachineBehaviour
{
    [SerializeField] private string boolName;
    [SerializeField] private AnimatorActionType actionTime;

    [SerializeField] private bool useRandom = true;
    [SerializeField] [HideIf("useRandom", true)] 
    private bool boolValue;



    /// <summary>
    /// Cleared in OnStateEnter and set in OnStateUpdate once normalizedTime reaches 1, whatever
    /// actionTime is.
    /// </summary>
    private bool animationEndedOnce = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animationEndedOnce = false;
        if (actionTime == AnimatorActionType.OnStateEnter)
        {
            if (useRandom)
            {
                animator.SetBool(boolName, Random.Range(0, 2) == 1);
            }
            else
            {
                animator.SetBool(boolName, boolValue);
            }
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var normalizedTime = stateInfo.normalizedTime;

        if (normalizedTime >= 1.0f)
        {
            if (actionTime == AnimatorActionType.OnAnimationEnd && !animationEndedOnce)
            {
                if (useRandom)
                {
                    animator.SetBool(boolName, Random.Range(0, 2) == 1);
                }
                else
                {
                    animator.SetBool(boolName, boolValue);
                }
            }
            animationEndedOnce = true;
        }
    }



    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (actionTime == AnimatorActionType.OnStateExit)
        {
            if (useRandom)
            {
                animator.SetBool(boolName, Random.Range(0, 2) == 1);
            }
            else
            {
                animator.SetBool(boolName, boolValue);
            }
        }
    }
}
