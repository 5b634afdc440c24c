/*
 * Builds a seduce meter from the seducing objects the checking camera can see, and randomly fires
 * screamers while any of them is in view. Each frame, every visible seducer adds its rate times
 * frame time to the meter and to the screamer chance, unless the seduced or screamed state is set.
 * Reaching the maximum sets the seduced state. A coroutine rolls against the chance at a fixed
 * delay and calls DoScreamer on a hit. SetNewSeducers or SearchNewSeducersInArray must fill the
 * list before any of this acts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class SeduceManager : MonoBehaviour
{
    [Serializable]
    public class OnSeduced : UnityEvent { }
    
    [Serializable]
    public class OnSeduceChanged : UnityEvent<float> { }
    
    [Serializable]
    public class OnScreamed : UnityEvent { }
    
    [Serializable]
    public class OnScreamedEnd : UnityEvent { }
    
    [InlineProperty, HideReferenceObjectPicker]
    [SerializeField] private DebugFlow debug;
    
    [SerializeField] private OnSeduced onSeduced;
    [SerializeField] private OnSeduceChanged onSeduceChanged;
    [SerializeField] private OnScreamed onScreamed;
    [SerializeField] private OnScreamedEnd onScreamedEnd;
    [SerializeField] private Camera checkingCamera;
    [SerializeField] private SeduceSettings settings;

    [ReadOnly] [ShowInInspector] private float _seduce = 0;
    [ReadOnly] [ShowInInspector] private bool _isSeducing = false;
    [ReadOnly] [ShowInInspector] private float _screamerChance = 0;
    private bool _isSeduced = false;
    private bool _isScreamed = false;
    [ReadOnly] [ShowInInspector] private List<SeducingObject> seducers = new List<SeducingObject>();
    [ReadOnly] [ShowInInspector] private List<SeducingObject> activeSeducers = new List<SeducingObject>();

    public float Seduce
    {
        get => _seduce;
        set
        {
            // Clamps to 0..maxSeduce and raises onSeduceChanged on every set, even when the value
            // is unchanged; for example, 105 with a maximum of 100 stores and reports 100.
            _seduce = Mathf.Clamp(value, 0, settings.maxSeduce);
            onSeduceChanged.Invoke(Seduce);
        }
    }

    public bool IsSeducing
    {
        get => _isSeducing;
        set
        {
            _isSeducing = value;
            // Losing sight of every seducer resets the screamer chance, so the chance only builds
            // over one unbroken stretch of viewing.
            if (!IsSeducing)
                ScreamerChance = 0;
        }
    }

    public float ScreamerChance
    {
        get => _screamerChance;
        set
        {
            _screamerChance = value;
        }
    }

    public bool IsSeduced
    {
        get => _isSeduced;
        set
        {
            _isSeduced = value;
            if (IsSeduced)
                onSeduced.Invoke();
        }
    }

    public bool IsScreamed
    {
        get => _isScreamed;
        set
        {
            _isScreamed = value;
            if (IsScreamed)
                onScreamed.Invoke();
            else
                onScreamedEnd.Invoke();
        }
    }
    
    private void Awake()
    {
        // Runs the setter so listeners get the starting value of 0 before the first frame;
        // settings must already be assigned, because the clamp reads maxSeduce.
        Seduce = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ScreamerChecker());
    }

    // Update is called once per frame
    void Update()
    {
        activeSeducers.Clear();
        
        // Replaced each frame with a fresh list of the seducers the checking camera reports as in
        // view.
        activeSeducers = seducers.FindAll(x => checkingCamera.IsInView(x.gameObject));
        
        IsSeducing = activeSeducers.Count > 0;
        // Otherwise the meter drains at restDecrementer per second (3 by default). Once seduced or
        // screamed, the meter drains even while seducers are visible.
        if (IsSeducing && !IsSeduced && !IsScreamed)
        {
            foreach (var activeSeducer in activeSeducers)
            {
                // Rates are per second: seduceIncrementer 4 over a 0.02 s frame adds 0.08, and two
                // visible seducers add twice as much.
                Seduce += activeSeducer.settings.seduceIncrementer * Time.deltaTime;
                ScreamerChance += activeSeducer.settings.screamerChanceIncrementer * Time.deltaTime;
            
                // Only the seducer being processed when the meter reaches the maximum is marked as
                // seducing; later seducers in the same loop skip this because IsSeduced is already
                // set.
                if (!IsSeduced && Seduce >= settings.maxSeduce)
                {
                    IsSeduced = true;
                    activeSeducer.InSeducingProcess = true;
                }
            }
        }
        else
            Seduce -= Time.deltaTime * settings.restDecrementer;
    }

    public void SearchNewSeducersInArray(MonoBehaviour[] array)
    {
        List<SeducingObject> newList = new List<SeducingObject>();
        foreach (var o in array)
        {
            // Takes the first SeducingObject found on each element's object or its children;
            // elements without one are skipped.
            var newSeducer = o.gameObject.GetComponentInChildren<SeducingObject>();
            if(newSeducer != null)
                newList.Add(newSeducer);
        }
        SetNewSeducers(newList.ToArray());
    }

    public void SetNewSeducers(SeducingObject[] newSeducers)
    {
        seducers.Clear();
        seducers.AddRange(newSeducers);
    }

    private IEnumerator ScreamerChecker()
    {
        // The delay is read once when the coroutine starts, so later changes to screamerCheckDelay
        // do not apply.
        WaitForSeconds delay = new WaitForSeconds(settings.screamerCheckDelay);
        while (true)
        {
            yield return delay;
            var random = UnityEngine.Random.value;
            debug.print("Screamer check: random = " + random + ", chance = " + 
                        Mathf.Clamp01(ScreamerChance / 100));
            // The chance is a percent: 30 becomes 0.3 and beats Random.value about 30% of the
            // time, while values of 100 or more clamp to 1.
            if (IsSeducing && !IsSeduced && !IsScreamed &&
                Mathf.Clamp01(ScreamerChance/100) > random)
            {
                DoScreamer();
            }
        }
    }

    [Button(ButtonSizes.Small), HideInEditorMode]
    public void DoScreamer()
    {
        debug.print("Screamer!!!");
        // Adds onScreamerSeduceIncrement (20 by default) through the clamping setter; this can
        // reach the maximum without setting IsSeduced.
        Seduce += settings.onScreamerSeduceIncrement;
        IsScreamed = true;

        ScreamerChance = 0;
        // Picks a random visible seducer. With none visible, as when the inspector button is
        // pressed, it falls back to any known seducer, which requires seducers to be non-empty.
        if(activeSeducers.Count > 0)
            activeSeducers[UnityEngine.Random.Range(0, activeSeducers.Count)].InScreamingProcess = true;
        else
        {
            debug.print("Debug screamer - or some issue, if you do not pressed the button?");
            seducers[UnityEngine.Random.Range(0, seducers.Count)].InScreamingProcess = true;
        }
    }
    
    public void TweenSeduceToPercent(float value)
    {
        // Tweens through the Seduce setter over seduceDecrementionTime seconds, so each step is
        // clamped and raises onSeduceChanged; the target is used as a meter value with no scaling.
        DOTween.To(() =>  Seduce, x => Seduce = x, value, settings.seduceDecrementionTime);
    }
}
