/*
 * Bridges Appodeal interstitial callbacks to inspector UnityEvents. A coroutine started on enable
 * reports every frame whether an ad can be shown and delivers any pending close notification.
 * ShowAndSubscribe arms a flag, the close callback turns it into a pending flag, and the coroutine
 * raises onAdsClosed once and clears it. That way the event fires from Unity's frame loop rather
 * than from inside the callback.
 */
using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine.Events;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class InterstitialListener : MonoBehaviour, IInterstitialAdListener
{
    [SerializeField]
    private OnAdsLoadAbility onAdsLoadAbility;

    [SerializeField]
    private OnAdsClosed onAdsClosed;

    /// <summary>
    /// Set only by ShowAndSubscribe, so closing an ad shown through ShowInterstitial does not raise
    /// onAdsClosed.
    /// </summary>
    private bool isHandleAdsClose = false;
    private bool waitForCallbackInMainThread = false;
    private Coroutine CallbackCheckerLink = null;

    private System.Collections.IEnumerator CallbackChecker()
    {
        while (true)
        {
            yield return null;
            // Debug builds and the Windows player always report true, so the flow can run without
            // a loaded ad.
            onAdsLoadAbility.Invoke(Appodeal.isLoaded(Appodeal.INTERSTITIAL) || (Debug.isDebugBuild || Application.platform == RuntimePlatform.WindowsPlayer));
            if (waitForCallbackInMainThread)
            {
                onAdsClosed.Invoke();
                waitForCallbackInMainThread = false;
            }
        }
    }

    private void OnEnable()
    {
        CallbackCheckerLink = StartCoroutine(CallbackChecker());
    }
    /// <summary>
    /// Stopping the loop leaves a pending close flag set; it is delivered on the first tick after
    /// the next OnEnable.
    /// </summary>
    private void OnDisable()
    {
        if (CallbackCheckerLink != null)
        {
            StopCoroutine(CallbackCheckerLink);
        }
    }

    private void Start()
    {
        Appodeal.setInterstitialCallbacks(this);
    }

    public void ShowInterstitial()
    {
        AdsManager.Instance.ShowInterstitial();
    }

    public void ShowAndSubscribe()
    {
        isHandleAdsClose = true;
        AdsManager.Instance.ShowInterstitial();

        // In these builds the close is simulated at once, so onAdsClosed fires on the next
        // coroutine tick.
        if (Debug.isDebugBuild || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            onInterstitialClosed();
        }
    }

    #region IInterstitialAdListener
    public void onInterstitialLoaded(bool isPrecache) { }
    public void onInterstitialFailedToLoad() { }
    public void onInterstitialShown() { }
    public void onInterstitialClosed()
    {
        if(isHandleAdsClose)
        {
            isHandleAdsClose = false;
            waitForCallbackInMainThread = true;
        }
    }
    public void onInterstitialClicked() { }
    #endregion

    [Serializable]
    public class OnAdsLoadAbility : UnityEvent<bool> { }
    [Serializable]
    public class OnAdsClosed : UnityEvent { }
}
