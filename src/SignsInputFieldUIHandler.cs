/*
 * Shows the signs the player enters in a row of slots, one slot per sign of the winning
 * combination. InputSign fills the slot after lastFill. RemoveLastSign fades out lastFill and
 * steps back one slot. ClearFields colors every slot good or bad, fades them all together, and
 * then reports through onEndCombinationEffects. lastFill is the only cursor, so slots fill
 * strictly in order and the row holds at most WinSignsCountCombination signs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class SignsInputFieldUIHandler : Sirenix.OdinInspector.SerializedMonoBehaviour
{
    [Serializable] public class OnEndCombinationEffects : UnityEvent<bool> {}
    
    [Sirenix.OdinInspector.InlineProperty, Sirenix.OdinInspector.HideReferenceObjectPicker]
    [SerializeField] private DebugFlow debug;

    [SerializeField] private ISigns signsManager;
    [SerializeField] private Transform fieldsContainer;
    [SerializeField] private SignUIHandler fieldPrefab;
    [SerializeField] private float tweensTime = 1f;
    [SerializeField] private Color creationSignColor;
    
    
    [SerializeField] private Color badCombinationColor;
    [SerializeField] private Color goodCombinationColor;
    [SerializeField] private OnEndCombinationEffects onEndCombinationEffects;
    
    private SignUIHandler lastFill;
    private Sequence mainSequence;
    private List<SignUIHandler> inputFields = new List<SignUIHandler>();
    // Start is called before the first frame update
    void Start()
    {
        // The slot count is read once here, so the row does not follow later changes to the
        // combination length.
        for (int i = 0; i < signsManager.WinSignsCountCombination; i++)
        {
            var newField = Instantiate(fieldPrefab, fieldsContainer);
            inputFields.Add(newField);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InputSign(Sprite sign)
    {
        SignUIHandler emptyField = null;
        
        // With no sign placed, the first slot is next; otherwise the slot after lastFill is used.
        // When lastFill is the last slot, emptyField stays null and the sign is ignored. For
        // example, with 3 slots and index 1 filled, index 2 is chosen.
        if(!lastFill)
            emptyField = inputFields[0];
        else if (lastFill != inputFields[inputFields.Count - 1])
        {
            var id = inputFields.FindIndex(x => x == lastFill) + 1;
            emptyField = inputFields[id];
        }

        if (!emptyField)
        {
            Debug.Log("Not find empty fields");
            return;
        }

        lastFill = emptyField;
        // Finishes a clear still running (a slot's kill does not reach the tweens nested in it) and
        // kills a fade still running on this slot, so neither can hide the new sign.
        mainSequence?.Complete();
        emptyField.spritePlace.DOKill();
        emptyField.spritePlace.sprite = sign;
        emptyField.spritePlace.gameObject.SetActive(true);
        // The sign starts at creationSignColor, and the fade then raises its alpha to 1 over
        // tweensTime.
        emptyField.spritePlace.color = creationSignColor;
        emptyField.spritePlace.DOFade(1f, tweensTime);
    }
    
    public void RemoveLastSign()
    {
        var removingSign = lastFill;
        
        if (removingSign)
        {
            // Completing first ends a fade-in that is still running, so the fade-out starts from
            // the fully shown sign.
            removingSign.spritePlace.DOComplete();
            removingSign.spritePlace.DOFade(0f, tweensTime).OnComplete(() =>
            {
                // The slot is hidden only when the fade ends. If InputSign reaches this slot
                // first, it kills this tween, so the callback does not run.
                removingSign.spritePlace.gameObject.SetActive(false);
            });
            
            // Steps the cursor back one slot, or to null when the first slot is removed, so the
            // next InputSign reuses this slot.
            if (lastFill != inputFields[0])
            {
                var id = inputFields.FindIndex(x => x == removingSign) - 1;
                lastFill = inputFields[id];
            }
            else
                lastFill = null;
        }
        else
            debug.print("Not find fields for clear sign");
    }
    
    public void ClearFields(bool isWin)
    {
        // Every per-slot sequence is inserted at time 0, so all slots recolor and then fade in
        // parallel; the whole clear takes twice tweensTime, which is 2 s at the default of 1.
        mainSequence = DOTween.Sequence();

        foreach (var field in inputFields)
        {
            Sequence currentSequence = DOTween.Sequence();
            currentSequence.Append(field.spritePlace.DOColor(isWin ? goodCombinationColor : badCombinationColor, tweensTime))
                .Append(field.spritePlace.DOFade(0f, tweensTime))
                .OnComplete(() =>
                {
                    // Every slot is hidden at the end, including slots that never held a sign.
                    field.spritePlace.gameObject.SetActive(false);
                });
            mainSequence.Insert(0, currentSequence);
        }
        
        mainSequence.OnComplete(() =>
        {
            // Listeners hear the result only after every slot has finished fading.
            onEndCombinationEffects.Invoke(isWin);
        });
        
        mainSequence.Play();

        // The cursor resets at once, so a sign entered while the clear is running goes to the
        // first slot.
        lastFill = null;
    }
}
