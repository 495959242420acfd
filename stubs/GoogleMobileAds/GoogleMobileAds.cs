// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load at once and Show raises their events; no network.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        internal static string appId;

        public static void Initialize(string appId) { MobileAds.appId = appId; }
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
        internal readonly string name;
        AdSize(string name) { this.name = name; }

        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        public static readonly AdSize Banner = new AdSize("Banner");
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
        internal readonly string adUnitId;
        internal readonly AdSize adSize;
        internal readonly AdPosition position;
        internal bool loaded, visible, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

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
            visible = true;
            Console.WriteLine("ad: AdMob banner shown");
        }

        public void Hide() { visible = false; }

        public void Destroy() { destroyed = true; loaded = visible = false; }
    }

    public class InterstitialAd
    {
        internal readonly string adUnitId;
        internal bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        /// <summary>Loads at once and raises OnAdLoaded; a destroyed ad loads nothing.</summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Only when loaded: shows it once (no longer loaded), raising OnAdOpening then OnAdClosed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: AdMob interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd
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

        internal string adUnitId;
        internal bool loaded;

        RewardBasedVideoAd() { }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>Loads at once and raises OnAdLoaded.</summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Only when loaded: plays it once (no longer loaded), raising OnAdOpening, OnAdRewarded (1 "coins"), OnAdClosed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: AdMob rewarded shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
