// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api and .Common): after initialize an interstitial and a
// rewarded video are loaded; show calls the registered listener as a shown ad would. Nothing is shown.
using System.Collections.Generic;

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
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int REWARDED_VIDEO = 128;

        public static bool initialized { get; private set; }
        public static bool consent { get; private set; }
        public static readonly HashSet<int> loaded = new HashSet<int>();
        // A test may set it: the next rewarded video is closed before its end.
        public static bool closeNextVideoEarly;
        public static readonly List<(double amount, string currency)> purchases = new List<(double, string)>();
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedListener;

        /// <summary>
        /// Ignores appKey and adTypes and marks both types loaded at once with no loaded callback;
        /// the real SDK loads ads in the background.
        /// </summary>
        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            initialized = true;
            consent = hasConsent;
            loaded.Add(INTERSTITIAL);
            loaded.Add(REWARDED_VIDEO);
            UnityEngine.Debug.Log("Appodeal initialised, consent " + hasConsent);
        }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedListener = listener; }
        public static bool isLoaded(int adType) { return loaded.Contains(adType); }
        /// <summary>
        /// Calls the listener synchronously, before returning, with a fixed reward, and the ad
        /// stays loaded; the real SDK reports these later, as the ad is displayed and closed.
        /// </summary>
        public static bool show(int adType)
        {
            if (!loaded.Contains(adType)) return false;
            if (adType == INTERSTITIAL)
            {
                interstitialListener?.onInterstitialShown();
                interstitialListener?.onInterstitialClosed();
            }
            else
            {
                bool early = closeNextVideoEarly;
                closeNextVideoEarly = false;
                rewardedListener?.onRewardedVideoShown();
                if (!early) rewardedListener?.onRewardedVideoFinished(1, "gold");
                rewardedListener?.onRewardedVideoClosed(!early);
            }
            return true;
        }
        public static void trackInAppPurchase(double amount, string currency) { purchases.Add((amount, currency)); }

        // Back to before initialize, for a new test.
        public static void Reset()
        {
            initialized = consent = closeNextVideoEarly = false;
            loaded.Clear(); purchases.Clear();
            interstitialListener = null; rewardedListener = null;
        }
    }
}
