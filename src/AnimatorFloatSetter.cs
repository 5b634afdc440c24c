/*
 * Sets the named float on the assigned Animator; the int overload converts its argument
 * implicitly, so both overloads pass a float to SetFloat.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class AnimatorFloatSetter : MonoBehaviour
{
    [SerializeField] private string floatName;
    [SerializeField] private Animator animator;

    void Awake()
    {
    }

    public void SetFloat(float newValue)
    {
        animator.SetFloat(floatName, newValue);
    }

    public void SetFloat(int newValue)
    {
        animator.SetFloat(floatName, newValue);
    }
}
