using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine.Events;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class RewardedVideoListener : MonoBehaviour, IRewardedVideoAdListener
{
    [SerializeField]
    private OnVideoLoadAbility onVideoLoadAbility;

    [SerializeField]
    private OnVideoFinished onVideoFinished;

    private bool isHandleVideoEnd = false;
    private bool waitForCallbackInMainThread = false;
    private Coroutine CallbackCheckerLink = null;

    #region IRewardedVideoAdListener
    /// <summary>
    /// Only a finished video with an active subscription raises the reward; a skipped one leaves
    /// the flag set for the next close.
    /// </summary>
    public void onRewardedVideoClosed(bool finished)
    {
        if (finished && isHandleVideoEnd)
        {
            isHandleVideoEnd = false;
            waitForCallbackInMainThread = true;
        }
    }

    public void onRewardedVideoFailedToLoad() { }

    public void onRewardedVideoFinished(int amount, string name) { }

    public void onRewardedVideoLoaded() { }

    public void onRewardedVideoShown() { }

    #endregion

    /// <summary>
    /// Checks every 0.1 s of real time, so it keeps running when Time.timeScale is 0.
    /// </summary>
    private System.Collections.IEnumerator CallbackChecker()
    {
        WaitForSecondsRealtime wfsr = new WaitForSecondsRealtime(0.1f);
        while (true)
        {
            yield return wfsr;
            onVideoLoadAbility.Invoke(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) || (Debug.isDebugBuild || Application.platform == RuntimePlatform.WindowsPlayer));
            if (waitForCallbackInMainThread)
            {
                onVideoFinished.Invoke();
                waitForCallbackInMainThread = false;
            }
        }
    }

    private void OnEnable()
    {
        CallbackCheckerLink = StartCoroutine(CallbackChecker());
    }
    private void OnDisable()
    {
        if (CallbackCheckerLink != null)
        {
            StopCoroutine(CallbackCheckerLink);
        }
    }

    private void Start()
    {
        Appodeal.setRewardedVideoCallbacks(this);
    }

    /// <summary>
    /// Debug builds and the Windows player get the reward at once as if the video finished.
    /// </summary>
    public void ShowAndSubscribe()
    {
        isHandleVideoEnd = true;
        AdsManager.Instance.ShowRewarded();

        if (Debug.isDebugBuild || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            onRewardedVideoClosed(true);
        }
    }

    [Serializable]
    public class OnVideoLoadAbility : UnityEvent<bool> { }
    [Serializable]
    public class OnVideoFinished : UnityEvent { }
}
