using System;
using UnityEngine;

public class ScreamerElement : MonoBehaviour
{
    [SerializeField] Animator animator;

    private bool animatorRootSet;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Overrides root motion: the position stays pinned to the parent while only the animated
    /// rotation is applied.
    /// </summary>
    private void OnAnimatorMove()
    {
        transform.position = transform.parent.position;
        transform.rotation = animator.rootRotation;
    }

    /// <summary>
    /// Picks any clip from the controller at random; the controller must hold at least one clip or
    /// the index range is empty.
    /// </summary>
    public void PlayRandomAnimation()
    {
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;

        animatorRootSet = false;
        animator.Play(clips[UnityEngine.Random.Range(0, clips.Length)].name);
    }
}
