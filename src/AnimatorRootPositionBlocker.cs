/*
 * Pins the object to its Awake position while root motion still drives rotation. Because
 * OnAnimatorMove is defined, the Animator hands root motion to that method, which restores the
 * position and applies rootRotation.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorRootPositionBlocker : MonoBehaviour
{
    private Animator animator;
    private Vector3 initialPosition;

    void Awake()
    {
        animator = GetComponent<Animator>();
        initialPosition = transform.position;
    }

    void Start()
    {
        
    }

    void OnAnimatorMove()
    {
        transform.position = initialPosition;
        transform.rotation = animator.rootRotation;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
