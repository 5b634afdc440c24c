/*
 * Starts one randomly chosen timeline director from the beginning, or pauses and hides all of
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using Sirenix.OdinInspector;

public class RandomPlayableDirector : MonoBehaviour
{
    [SerializeField]
    private List<PlayableDirector> list;
    private void Start()
    {

    }

    private void Update()
    {

    }

    public void PlayRandom()
    {
        PlayableDirector target = list[UnityEngine.Random.Range(0, list.Count)];
        // Activates the director's object first, then rewinds to time 0 so that picking the same
        // director again restarts it rather than resuming it.
        target.gameObject.SetActive(true);
        target.time = 0.0d;
        target.Play();
    }

    public void StopAll()
    {
        foreach(PlayableDirector director in list)
        {
            // Each director is paused rather than stopped and then deactivated; PlayRandom rewinds
            // before the next play in any case.
            director.Pause();
            director.gameObject.SetActive(false);
        }
    }
}
