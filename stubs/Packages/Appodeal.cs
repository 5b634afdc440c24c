// Stand-in for the Appodeal ads SDK: no ad network here; nothing loads or shows.
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;

        public static void setTesting(bool testing) { }
        public static void disableLocationPermissionCheck() { }
        public static void initialize(string appKey, int adTypes) { }
        /// <summary>
        /// Always false whatever the ad type, and the listener setters keep nothing, so no callback
        /// fires; the Appodeal SDK reports real loads and shows and calls its listeners.
        /// </summary>
        public static bool show(int adTypes) => false;
        public static bool isLoaded(int adTypes) => false;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { }
    }
}
