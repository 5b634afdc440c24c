/*
 * Sets the named bool on the assigned Animator, either to a passed value or at random, since
 * Random.Range(0, 2) yields only 0 or 1.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class AnimatorBoolSetter : MonoBehaviour
{
    [SerializeField] private string boolName;
    [SerializeField] private Animator animator;

    void Awake()
    {
    }

    public void SetBool(bool state)
    {
        animator.SetBool(boolName, state);
    }

    public void SetBoolRandomly()
    {
        animator.SetBool(boolName, Random.Range(0, 2) == 1);
    }
}
