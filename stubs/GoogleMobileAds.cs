// Stand-in for the AdMob service (GoogleMobileAds.Api): no ads are fetched or drawn. A load with a
// unit id loads at once, and Show on a loaded ad plays it and raises the events the SDK raises.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly string unitId;
        bool loaded;

        public BannerView(string unitId, AdSize size, AdPosition position) => this.unitId = unitId;

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(unitId);
            Debug.Log("AdMob: banner " + (loaded ? "loaded " + unitId : "failed to load"));
        }

        public void Show()
        {
            if (loaded) Debug.Log("AdMob: banner shown");
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("AdMob: banner destroyed");
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string unitId) => this.unitId = unitId;

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(unitId);
            Debug.Log("AdMob: interstitial " + (loaded ? "loaded " + unitId : "failed to load"));
        }

        public bool IsLoaded() => loaded;

        public void Destroy()
        {
            loaded = false;
            Debug.Log("AdMob: interstitial destroyed");
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: interstitial shown");
            // OnAdClosed fires inside Show here, while the real SDK raises it only when the user
            // closes the ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdCompleted, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string unitId)
        {
            loaded = !string.IsNullOrEmpty(unitId);
            if (loaded) Debug.Log("AdMob: video loaded " + unitId);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
        }

        public bool IsLoaded() => loaded;

        /// <summary>Plays the loaded video to its end: completed, rewarded, then closed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: video played");
            // All three events fire inside Show here; the real SDK raises them later, as the video
            // plays and is closed.
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
