/*
 * Holds the winning sign combination and checks the player's input against it. SetEnemySigns hides
 * the signs on the previous enemy handlers, picks WinSignsCountCombination distinct random
 * sprites, and shows one on each new handler. InputSign collects sprites until the count is
 * reached, then checks them, clears the input, and raises onCombinationResult. RemoveLastSign
 * drops the newest sprite. SetCheckMode chooses any-order checking on Joy and Easy, and
 * exact-order checking with an extra bad-combination event on Normal and Hard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZObjectPools;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

public class SignsManager : SerializedMonoBehaviour, ISigns
{
    [Serializable] public class OnCombinationResult : UnityEvent<bool> {}
    [Serializable] public class OnBadCombinationResult : UnityEvent { }
    
    [OdinSerialize] [InlineProperty, HideReferenceObjectPicker] private DebugFlow debug;
    
    [SerializeField] private OnCombinationResult onCombinationResult;
    [InfoBox("Invokes only on normal+ difficulties")]
    [SerializeField] private OnBadCombinationResult onBadCombinationResult;
    [SerializeField] private List<EZObjectPool> enemyPoolsWithSignHandlers;

    [OdinSerialize] 
    [AssetsOnly] private List<Sprite> signs;
    private enum CheckMode
    {
        Flexible, Order
    }

    /// <summary>
    /// Starts as Flexible with error handling off until SetCheckMode is called, since Flexible is
    /// the enum's first member.
    /// </summary>
    private CheckMode inputCheckMode;
    private bool handleErrors = false;
    
    /// <summary>
    /// Other handlers read this count; for example, the input row builds one slot per sign.
    /// </summary>
    public int WinSignsCountCombination { get => _winSignsCountCombination; private set => _winSignsCountCombination = value; }
    public List<Sprite> Signs { get => signs; private set => signs = value; }

    [SerializeField] private int _winSignsCountCombination = 3;

    [ShowInInspector, ReadOnly]
    private List<Sprite> winCombination = new List<Sprite>();

    [ShowInInspector, ReadOnly]
    private List<Sprite> inputCombination = new List<Sprite>();

    private List<SignEnemyHandler> currentEnemyHandlers = new List<SignEnemyHandler>();

    private void Start()
    {

    }

    public void SetEnemySigns(SignEnemyHandler[] handlers)
    {
        // Hides the signs of the previous set first, so old enemies no longer show a combination.
        foreach (var currentEnemyHandler in currentEnemyHandlers)
        {
            currentEnemyHandler.spriteRenderer.enabled = false;
        }
        
        currentEnemyHandlers.Clear();
        winCombination.Clear();
        currentEnemyHandlers.AddRange(handlers);
        // handlers needs at least WinSignsCountCombination entries, and signs needs at least as
        // many distinct sprites, for the retry loop below to end.
        for (int i = 0; i < WinSignsCountCombination; i++)
        {
            Sprite rSprite;
            do
            {
                // Redraws until the sprite is new, so the combination never repeats a sign.
                rSprite = signs[UnityEngine.Random.Range(0, signs.Count)];
            } while (winCombination.Contains(rSprite));
            
            winCombination.Add(rSprite);
            
            // Handler i shows sign i, so handler order defines the order checked on Normal and
            // Hard.
            currentEnemyHandlers[i].spriteRenderer.enabled = true;
            currentEnemyHandlers[i].spriteRenderer.sprite = winCombination[i];
        }
    }

    public void InputSign(Sprite sign)
    {
        // Input past the combination length is refused.
        if (inputCombination.Count >= WinSignsCountCombination)
        {
            debug.print("Signs are full");
            return;
        }
        
        inputCombination.Add(sign);
        
        // The check runs automatically on the sign that completes the combination; there is no
        // separate submit.
        if (inputCombination.Count == WinSignsCountCombination)
        {
            CheckWinCombination();
        }
    }
    
    public void RemoveLastSign()
    {
        if (inputCombination.Count > 0)
        {
            inputCombination.RemoveAt(inputCombination.Count - 1);
        }
        else
        {
            debug.print("inputCombination is Null - removing last sign failed");
        }
    }

    private void CheckWinCombination()
    {
        var resultCheck = false;
        
        switch (inputCheckMode)
        {
            case CheckMode.Flexible:
                // Flexible mode requires the same count and every winning sign present, in any
                // order: a win of A,B,C accepts C,A,B. Because winning signs are distinct, equal
                // counts rule out extra or repeated input signs.
                resultCheck = inputCombination.Count == winCombination.Count && 
                           winCombination.All(inputCombination.Contains);
                break;
            case CheckMode.Order:
                // Order mode requires a position-by-position match, so C,A,B fails against A,B,C.
                resultCheck = inputCombination.SequenceEqual(winCombination);
                break;
        }
        
        debug.print("Sign win combination check result: " + resultCheck);
        // The input clears before listeners run, so a new combination can be entered at once.
        inputCombination.Clear();
        onCombinationResult.Invoke(resultCheck);
        // Raised after onCombinationResult, and only for a wrong combination while error handling
        // is on.
        if (!resultCheck && handleErrors)
        {
            onBadCombinationResult.Invoke();
            debug.print("Handle error: invoke special sign manager event!");
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Normal and Hard enable error handling; Joy and Easy turn it off again.
    /// </summary>
    public void SetCheckMode(GameDifficulties dif)
    {
        // COUNT, or any other value, matches no case and leaves both settings unchanged.
        switch (dif)
        {
            case GameDifficulties.Joy:
            case GameDifficulties.Easy:
                inputCheckMode = CheckMode.Flexible;
                handleErrors = false;
                break;
            
            case GameDifficulties.Normal:
            case GameDifficulties.Hard:
                inputCheckMode = CheckMode.Order;
                handleErrors = true;
                break;
        }
    }
}
