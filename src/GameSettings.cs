/*
 * A ScriptableObject that holds the in-memory difficulty choice and wraps player preferences as
 * properties. Every get reads the stored value and every set writes it at once, so values are not
 * cached and persist between scenes and runs. Bools go through PlayerPrefsElite and ints through
 * PlayerPrefs. MenuManager writes LastNight, LastDif and LoadedFromMenu before loading the game
 * scene, and GameManager reads them at Start.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "CALLATIX/Game/GameSettings")]
public class GameSettings : ScriptableObject
{
    /// <summary>
    /// Not stored in prefs; GameManager uses this field for reward scaling and the enemy table
    /// lookup.
    /// </summary>
    public GameDifficulties difficulty;

    private string shadowsOnPrefs = "shadowsOn";
    [ShowInInspector]
    public bool ShadowsOn
    {
        get {
            return PlayerPrefsElite.GetBoolean(shadowsOnPrefs);
        }
        set {
            PlayerPrefsElite.SetBoolean(shadowsOnPrefs, value);
        }

    }

    private string soundsOnPrefs = "soundsOn";
    [ShowInInspector]
    public bool SoundsOn
    {
        get {
            return PlayerPrefsElite.GetBoolean(soundsOnPrefs);
        }
        set
        {
            PlayerPrefsElite.SetBoolean(soundsOnPrefs, value);
        }
    }

    private string lastNightPrefs = "lastNight";
    [ShowInInspector]
    public int LastNight
    {
        get {
            // Reads as night 1 when nothing has been saved.
            return PlayerPrefs.GetInt(lastNightPrefs, 1);
        }
        set
        {
            PlayerPrefs.SetInt(lastNightPrefs, value);
        }
    }

    private string lastDifPrefs = "lastDif";
    [ShowInInspector, ReadOnly]
    public GameDifficulties LastDif
    {
        get {
            // Saved as the enum's int and cast back; with nothing saved, it reads as 0.
            return (GameDifficulties)PlayerPrefs.GetInt(lastDifPrefs, 0);
        }
        set {
            PlayerPrefs.SetInt(lastDifPrefs, (int)value);
        }
    }

    private string loadedFromMenuPrefs = "loadedFromMenu";

    [ShowInInspector][InfoBox("For debug", InfoMessageType.Info)]
    public bool LoadedFromMenu
    {
        get {
            return PlayerPrefsElite.GetBoolean(loadedFromMenuPrefs);
        }
        set {
            PlayerPrefsElite.SetBoolean(loadedFromMenuPrefs, value);
        }
    }

    public void SetDifficulty(GameDifficulties dif)
    {
        difficulty = dif;
    }
    public void ResetDifficulty()
    {
        difficulty = GameDifficulties.Joy;
    }

    public void ResetLastDifficulty()
    {
        LastDif = GameDifficulties.Joy;
    }

}
