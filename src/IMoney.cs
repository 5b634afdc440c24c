/*
 * Exposes a settable money amount and an event that carries an int value.
 */
using System;
using UnityEngine;

public interface IMoney
{
    int Money { get; set; }
    event Action<int> OnMoneyChanged; 
}
