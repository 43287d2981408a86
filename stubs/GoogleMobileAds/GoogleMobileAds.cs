// Stand-in for the Google Mobile Ads SDK (AdMob; not Google's code): plain ads that log what they are
// asked. An interstitial is loaded at once; a rewarded video loads and, when shown, reports that it was
// watched to the end by calling the given callback. A shown ad is used up until the next LoadAd.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public static class MobileAds {
        public static void Initialize(string appId) { Debug.Log("[Ads] MobileAds.Initialize " + appId); }
    }

    public class BannerView {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
        public bool visible { get; private set; }
        public void LoadAd(AdRequest request) { Debug.Log("[Ads] banner load " + adUnitId); visible = true; }
        public void Show() { Debug.Log("[Ads] banner show"); visible = true; }
        public void Hide() { Debug.Log("[Ads] banner hide"); visible = false; }
        public void Destroy() { visible = false; }
    }

    public class InterstitialAd {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Debug.Log("[Ads] interstitial load " + adUnitId); loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { Debug.Log("[Ads] interstitial show " + adUnitId); loaded = false; }
        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public void LoadAd(AdRequest request, string adUnitId) { Debug.Log("[Ads] rewarded video load " + adUnitId); loaded = true; }
        public bool IsLoaded() { return loaded; }

        /// <summary>A loaded video is watched to the end, so the reward callback runs; without one nothing shows.</summary>
        public void Show(Action onRewarded) {
            if (!loaded) { Debug.Log("[Ads] rewarded video not loaded: nothing shown"); return; }
            Debug.Log("[Ads] rewarded video shown and watched to the end");
            loaded = false;
            if (onRewarded != null) onRewarded();
        }
    }
}
