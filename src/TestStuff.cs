/*
 * Debug-only controls for quality level and time scale. The object deactivates itself outside
 * debug builds.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TestStuff : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(Debug.isDebugBuild);
    }

    #region Graphics
    public void SetGraphicsToLow()
    {
        // These are indices into the project's quality levels. Passing true applies expensive
        // changes, such as anti-aliasing, immediately.
        QualitySettings.SetQualityLevel(1, true);
    }

    public void SetGraphicsToMedium()
    {
        QualitySettings.SetQualityLevel(2, true);
    }
   
    #endregion

    public void SetTimeScale(float scale)
    {
        // 0 freezes scaled time and 1 is normal speed; unscaled waits are unaffected.
        Time.timeScale = scale;
    }
}
