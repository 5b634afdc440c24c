/*
 * Lists four difficulty levels, followed by a trailing COUNT member.
 */
using UnityEngine;

public enum GameDifficulties
{
    Joy,
    Easy,
    Normal,
    Hard,
    COUNT
}
