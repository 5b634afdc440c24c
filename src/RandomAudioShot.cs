/*
 * Plays a randomly chosen clip from a list on the required AudioSource, as one-shots that overlap
 * rather than interrupt each other.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Sirenix.OdinInspector;

[RequireComponent(typeof(AudioSource))]
public class RandomAudioShot : MonoBehaviour
{
    AudioSource source;

    [SerializeField]
    private List<AudioClip> clips;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        // Looping is turned off because the source is only used for one-shots.
        source.loop = false;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void Play()
    {
        // With an empty list the index is 0 and the list access throws.
        AudioClip clip = clips[UnityEngine.Random.Range(0, clips.Count)];
        source.PlayOneShot(clip);
    }
}
