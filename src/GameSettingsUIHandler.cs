/*
 * Initialises the settings menu at Start. Both toggles take the saved shadows and sounds values,
 * and onLoadAbility reports true only when the saved night is past 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class GameSettingsUIHandler : MonoBehaviour
{
    [Serializable]
    public class OnLoadAbility : UnityEvent<bool> { }

    [InfoBox("Gets values from settings on start", InfoMessageType.Info)]
    [SerializeField] private GameSettings settings;
    [SerializeField] private Toggle shadowsToggle;
    [SerializeField] private Toggle soundsToggle;

    [SerializeField] private OnLoadAbility onLoadAbility;

    // Start is called before the first frame update
    void Start()
    {
        // Assigning isOn raises the toggle's onValueChanged when the value changes, so listeners
        // wired to it run here too.
        shadowsToggle.isOn = settings.ShadowsOn;
        soundsToggle.isOn = settings.SoundsOn;
        onLoadAbility.Invoke(settings.LastNight > 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
