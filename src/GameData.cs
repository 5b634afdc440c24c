/*
 * Stores the player's money in PlayerPrefsElite under one key and raises OnMoneyChanged on each
 * write, including writes made through DeltaMoney.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;



[CreateAssetMenu(fileName = "GameData", menuName = "CALLATIX/Game/GameData")]
public class GameData : ScriptableObject, IMoney
{
    public event Action<int> OnMoneyChanged;
    string moneyPrefs = "playerMoney";
    [ShowInInspector]
    public int Money
    {
        get => PlayerPrefsElite.GetInt(moneyPrefs);
        set
        {
            PlayerPrefsElite.SetInt(moneyPrefs, value);
            // The event is null when nothing has subscribed; subscribers receive the new total,
            // not the delta.
            if(OnMoneyChanged != null) OnMoneyChanged(value);
        }
    }

    public void DeltaMoney(int delta)
    {
        Money += delta;
    }
}
