// Replacement for PlayerPrefs Elite: plain pass-through to UnityEngine.PlayerPrefs, booleans stored as 1/0.
using UnityEngine;

public static class PlayerPrefsElite
{
    public static bool GetBoolean(string key) => PlayerPrefs.GetInt(key) == 1;
    public static void SetBoolean(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
    public static int GetInt(string key) => PlayerPrefs.GetInt(key);
    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
}
