/*
 * Writes a random value into one animator float when the state is entered or exited, depending on
 * actionTime. With useWholeNumbers, the int Random.Range excludes its upper bound, so adding 1
 * makes maxValue reachable: maxValue 3 gives 0, 1, 2 or 3. The cast truncates first, so 3.7 gives
 * the same range. Otherwise the float overload picks a value between 0 and maxValue.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimatorRandomFloatBehavior : StateMachineBehaviour
{
    [SerializeField] private string floatName;
    [SerializeField] private AnimatorActionType actionTime;
    [SerializeField] private bool useWholeNumbers = true;
    [SerializeField] private float maxValue = 3;



    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (actionTime == AnimatorActionType.OnStateEnter)
        {
            if (useWholeNumbers)
            {
                animator.SetFloat(floatName, Random.Range(0, (int)maxValue+1));
            }
            else
            {
                animator.SetFloat(floatName, Random.Range(0f, maxValue));
            }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (actionTime == AnimatorActionType.OnStateExit)
        {
            if (useWholeNumbers)
            {
                animator.SetFloat(floatName, Random.Range(0, (int)maxValue + 1));
            }
            else
            {
                animator.SetFloat(floatName, Random.Range(0f, maxValue));
            }
        }
    }

}
