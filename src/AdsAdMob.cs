using UnityEngine;
using GoogleMobileAds.Api;

public class AdsAdMob
{
    public void Awake()
    {
    }
    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    public void RequestRewardBasedVideo()
    {
    }

    private AdRequest CreateAdRequest()
    {
        return null;
    }
    public bool ShowRewardBasedVideo()
    {
        return false;
    }

    public void RequestBanner()
    {
    }

    public void HideBanner()
    {
        if (bannerView != null)
            bannerView.Hide();
    }
    public bool ShowBanner()
    {
        return false;
    }
    public void DestroyBanner()
    {
        bannerView.Destroy();
    }

    public void RequestInterstitial()
    {
    }
    public bool ShowInterstitial()
    {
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
        rewardBasedVideo = null;
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
    }
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        if (AdsManager.OnCloseBasedVideo != null)
        {
            AdsManager.OnCloseBasedVideo();
        }
        rewardBasedVideo = null;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {

    }


    // Banner
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        bannerView.Hide();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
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
        interstitial.Destroy();
        interstitial = null;
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        interstitial.Destroy();
        interstitial = null;
    }
    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
    }
}
