/*
 * Wraps the Google Mobile Ads SDK for a bottom smart banner, an interstitial and the app-wide
 * rewarded video. Each Show method either displays what it has and returns true, or starts a fresh
 * request and returns false, so AdsManager can fall through to another network and a later call
 * can succeed. Failure and close handlers set the matching field to null, which is what sends the
 * next Show call down the request path. AdsManager calls Awake before any request, so the SDK is
 * initialized and the rewarded events are hooked before the first rewarded load.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsAdMob
{
    // The rewarded video is one object for the whole app, so its handlers are hooked once, here.
    public void Awake()
    {
        // The SDK is initialized with the app id from Config before the rewarded events are
        // attached and before AdsManager requests any ad.
        MobileAds.Initialize(Config.ADMOB_ID_APP);
        RewardBasedVideoAd rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }
    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    public void RequestRewardBasedVideo()
    {
        // The shared instance is stored in the field again on every request because the failure
        // and close handlers set this field to null.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.LoadAd(CreateAdRequest(), Config.ADMOB_REWARD);
    }

    /// <summary>
    /// Builds a default request with no targeting; every load in this class uses a new one.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    /// <summary>
    /// Returns true only when the video is loaded and shown. If it is not loaded, or the field was
    /// cleared by a failure or a close, a new load starts and false lets AdsManager try the next
    /// network.
    /// </summary>
    public bool ShowRewardBasedVideo()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            return true;
        }
        RequestRewardBasedVideo();
        return false;
    }

    public void RequestBanner()
    {
        // Each call creates a new view and assigns it to the field, so the handlers below act on
        // the latest banner.
        bannerView = new BannerView(Config.ADMOB_BANNER, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        bannerView.LoadAd(CreateAdRequest());
    }

    public void HideBanner()
    {
        if (bannerView != null)
            bannerView.Hide();
    }
    /// <summary>
    /// Returns true as soon as a banner object exists, even one still loading. With no banner it
    /// requests one and returns false, and AdsManager has already preferred Facebook before
    /// reaching here.
    /// </summary>
    public bool ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
            return true;
        }
        RequestBanner();
        return false;
    }
    public void DestroyBanner()
    {
        bannerView.Destroy();
    }

    public void RequestInterstitial()
    {
        // Each request builds a new interstitial object with its own handlers, because the close
        // and failure handlers destroy the previous one.
        interstitial = new InterstitialAd(Config.ADMOB_FULL);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(CreateAdRequest());
    }
    /// <summary>
    /// Shows only a loaded interstitial; otherwise it starts a request and returns false so the
    /// caller moves on.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            return true;
        }
        RequestInterstitial();
        return false;
    }

    public void DestroyInterstitial()
    {
        interstitial.Destroy();
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // With the field cleared, the next ShowRewardBasedVideo call requests a new load rather
        // than asking about the failed one.
        rewardBasedVideo = null;
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        // Opening is reported through AdsManager's start callback; the null check skips the call
        // when no listener is attached.
        if (AdsManager.OnStartBasedVideo != null)
        {
            AdsManager.OnStartBasedVideo();
        }
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
    }
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // The close callback fires first, and then the field is dropped so the next show triggers
        // a fresh load.
        if (AdsManager.OnCloseBasedVideo != null)
        {
            AdsManager.OnCloseBasedVideo();
        }
        rewardBasedVideo = null;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward is forwarded without its amount or type; listeners get only the signal.
        if (AdsManager.OnRewardBasedVideo != null)
        {
            AdsManager.OnRewardBasedVideo();
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {

    }


    // Banner
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        // A loaded banner is hidden at once, so it appears only after ShowBanner calls Show on it.
        bannerView.Hide();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // On failure the view is destroyed and the field cleared, so ShowBanner returns false and
        // requests a new banner.
        bannerView.Destroy();
        bannerView = null;
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
    }



    // Full
    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed interstitial is destroyed and cleared, so ShowInterstitial will request a
        // replacement.
        interstitial.Destroy();
        interstitial = null;
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        // After closing, the interstitial is discarded the same way, so the next show loads a new
        // one.
        interstitial.Destroy();
        interstitial = null;
    }
    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
    }
}
