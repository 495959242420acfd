// Stand-in for Facebook Audience Network (AudienceNetwork): ads load at once and Show raises their events; no network.
using System;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50, BANNER_HEIGHT_90, RECTANGLE_HEIGHT_250 }

    public enum AdPosition { CUSTOM, TOP, BOTTOM }

    public class AdView
    {
        internal bool loaded;

        public event Action AdViewDidLoad;

        public AdView(string placementId, AdSize size) { }

        /// <summary>Loads at once and raises AdViewDidLoad.</summary>
        public void LoadAd()
        {
            loaded = true;
            AdViewDidLoad?.Invoke();
        }

        /// <summary>Shows a loaded banner at the top or bottom; answers whether it was loaded.</summary>
        public bool Show(AdPosition position)
        {
            if (!loaded) return false;
            Console.WriteLine("ad: Facebook banner shown");
            return true;
        }

        /// <summary>Places a loaded banner y pixels from the top (off screen shows nothing); answers whether it was loaded.</summary>
        public bool Show(double y)
        {
            if (!loaded) return false;
            if (y >= 0 && y < UnityEngine.Screen.height)
                Console.WriteLine("ad: Facebook banner shown");
            return true;
        }

        /// <summary>True when the view exists.</summary>
        public static implicit operator bool(AdView view) { return (object)view != null; }
    }

    public class InterstitialAd
    {
        internal bool loaded;

        public event Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClose;

        public InterstitialAd(string placementId) { }

        /// <summary>Loads at once and raises InterstitialAdDidLoad.</summary>
        public void LoadAd()
        {
            loaded = true;
            InterstitialAdDidLoad?.Invoke();
        }

        /// <summary>Whether an ad is loaded and not yet shown.</summary>
        public bool IsValid() { return loaded; }

        /// <summary>Only when loaded: shows it once (no longer loaded), raising InterstitialAdWillLogImpression then InterstitialAdDidClose.</summary>
        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine("ad: Facebook interstitial shown");
            InterstitialAdWillLogImpression?.Invoke();
            InterstitialAdDidClose?.Invoke();
            return true;
        }
    }
}
