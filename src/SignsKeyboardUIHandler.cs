/*
 * Builds an on-screen keyboard with one button per sign from an ISigns source, plus an undo
 * button. Clicks are forwarded as UnityEvents, one carrying the clicked sprite and one carrying
 * nothing. SetKeysInteractState turns every button on or off. Turning them off also starts a
 * countdown that shows the whole seconds left and turns the buttons back on when it runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SignsKeyboardUIHandler : Sirenix.OdinInspector.SerializedMonoBehaviour
{
    [Serializable]
    public class OnElementClicked : UnityEngine.Events.UnityEvent<Sprite> { }
    
    [Serializable]
    public class OnUndoClicked : UnityEngine.Events.UnityEvent { }
    
    [SerializeField] private OnElementClicked onElementClicked;
    [SerializeField] private OnUndoClicked onUndoClicked;
    [SerializeField] private ISigns spriteContainer;
    [SerializeField] private SignUIHandler keyElementPrefab;
    [SerializeField] private SignUIHandler undoPrefab;
    [SerializeField] private Transform keysContainer;
    [SerializeField] private Text blockTimer;
    [SerializeField] float keysBlockTime = 4;
    
    private SignUIHandler undoElement;
    private Coroutine keyBlocker; 
    private List<SignUIHandler> keys = new List<SignUIHandler>();
    
    private void Awake()
    {
        // Clears the countdown label before the first frame so it shows nothing until the keys are
        // blocked.
        blockTimer.text = string.Empty;
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < spriteContainer.Signs.Count; i++)
        {
            var newKey = Object.Instantiate(keyElementPrefab, keysContainer);
            newKey.spritePlace.sprite = spriteContainer.Signs[i];
            
            newKey.button.onClick.AddListener(() =>
            {
                // The listener reads the key's sprite at click time, so changing
                // spritePlace.sprite later changes what is sent.
                onElementClicked.Invoke(newKey.spritePlace.sprite);
            });
            
            keys.Add(newKey);
        }

        // Undo is instantiated after every key, so it sits last in the container.
        undoElement = Instantiate(undoPrefab, keysContainer);
        undoElement.button.onClick.AddListener(() =>
        {
            onUndoClicked.Invoke(); 
        });
    }

    public void SetKeysInteractState(bool isInteractable)
    {
        foreach (var key in keys)
        {
            key.button.interactable = isInteractable;
        }
        undoElement.button.interactable = isInteractable;
        // Enabling cancels a countdown that is still running and clears its label.
        if (isInteractable && keyBlocker != null)
        {
            StopCoroutine(keyBlocker);
            blockTimer.text = string.Empty;
        }
        if (!isInteractable)
        {
            // Blocking again without unblocking first restarts the countdown.
            if (keyBlocker != null)
                StopCoroutine(keyBlocker);
            keyBlocker = StartCoroutine(KeyBlockerDelay(keysBlockTime));
        }
    }

    private IEnumerator KeyBlockerDelay(float time)
    {
        var timer = time;

        while (timer > 0)
        {
            yield return null;
            timer -= Time.deltaTime;
            // FloorToInt shows whole seconds: 3.5 s left shows 3, so the label never shows the
            // full block time.
            blockTimer.text = Mathf.FloorToInt(timer).ToString();
        }
        blockTimer.text = string.Empty;
        // Turns every key and the undo button back on once the time runs out.
        SetKeysInteractState(true);
    }
}
