/*
 * Replays the AudioSource clip with a pause, in place of built-in looping, which Awake turns off.
 * The coroutine plays the clip when the source is idle and enabled. It then waits delay seconds
 * counted from the start of playback, so the gap is the delay minus the clip length, or none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioDelayedLoop : MonoBehaviour
{
    [SerializeField] private float delay;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
        source.Stop();
    }

    void Start()
    {
        StartCoroutine(Playback());
    }

    IEnumerator Playback()
    {
        // Created once and reused for every wait.
        WaitForSeconds wfs = new WaitForSeconds(delay);
        while (true)
        {
            if(!source.isPlaying && source.enabled)
            {
                source.Play();
                yield return wfs;
            }
            yield return null;
        }
    }

    void Update()
    {
        
    }
}
