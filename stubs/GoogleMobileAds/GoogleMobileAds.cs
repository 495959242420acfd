// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load at once and Show raises their events; no network.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // There is no ad service to start here.
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        internal bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        /// <summary>Loads at once and raises OnAdLoaded; a destroyed banner loads nothing.</summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows a loaded banner; a destroyed or unloaded one shows nothing.</summary>
        public void Show()
        {
            if (destroyed || !loaded) return;
            Console.WriteLine("ad: AdMob banner shown");
        }

        // Nothing is drawn here, so a hidden banner looks as a shown one.
        public void Hide() { }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    // What the interstitial and the rewarded video share: loading at once, and showing once loaded.
    public abstract class FullScreenAd
    {
        readonly string kind;
        internal bool loaded, destroyed;

        internal FullScreenAd(string kind) { this.kind = kind; }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>Loads at once and raises OnAdLoaded; a destroyed ad loads nothing.</summary>
        internal void Load()
        {
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Only when loaded: shows it once (no longer loaded), raising OnAdOpening, a video's OnAdRewarded, then OnAdClosed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: AdMob " + kind + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Rewarded();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        internal virtual void Rewarded() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base("interstitial") { }

        public void LoadAd(AdRequest request) { Load(); }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        static RewardBasedVideoAd instance;
        static int instanceGeneration;

        /// <summary>One object per engine lifetime: a fresh one after each engine reset.</summary>
        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null || instanceGeneration != UnityEngine.World.generation)
                {
                    instance = new RewardBasedVideoAd();
                    instanceGeneration = UnityEngine.World.generation;
                }
                return instance;
            }
        }

        RewardBasedVideoAd() : base("rewarded") { }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        internal override void Rewarded() { OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 }); }
    }
}
