/*
 * A serializable logging switch embedded in other components; print writes to the console only in
 * development builds with showDebug ticked.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class DebugFlow
{

    [SerializeField][HideLabel] private bool showDebug = false;

    public void print(string text)
    {
        if (Debug.isDebugBuild && showDebug)
        {
            Debug.Log(text);
        }
    }
}
