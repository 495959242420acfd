/*
 * Wraps the Audience Network SDK with a banner, an interstitial, and a rewarded slot that is
 * itself an InterstitialAd built from the reward placement id. The load callbacks set isLoadedFull
 * and isLoadedReward, and the Show methods clear them, so after one show the next call starts a
 * new request. When nothing is loaded, a Show method requests and returns false, letting
 * AdsManager try the next network.
 */
using AudienceNetwork;
using UnityEngine;


public class AdsFacebook
{

    public AdView adView;
    /// <summary>
    /// Records where the banner was last placed: CUSTOM when HideBanner parked it off screen,
    /// BOTTOM when shown.
    /// </summary>
    public AdPosition currentAdViewPosition;
    public InterstitialAd interstitialAd;
    public InterstitialAd rewardAd;



    public bool isLoadedFull;
    public bool isLoadedReward;
    public void RequestBanner()
    {
        adView = new AdView(Config.FB_BANNER, AdSize.BANNER_HEIGHT_50);
        adView.LoadAd();
    }

    public void HideBanner()
    {
        if (adView)
        {
            currentAdViewPosition = AdPosition.CUSTOM;
            // Place ad off screen.
            adView.Show(10000);
        }
    }

    public bool ShowBanner()
    {
        if (adView)
        {
            currentAdViewPosition = AdPosition.BOTTOM;
            // Returns the SDK's own result of placing the view, so a failed placement also makes
            // AdsManager fall back to AdMob.
            return adView.Show(AdPosition.BOTTOM);
        }
        RequestBanner();
        return false;
    }

    public void RequestInterstitial()
    {
        // The flag is cleared before the new load, so Show waits for this ad's load callback.
        isLoadedFull = false;
        interstitialAd = new InterstitialAd(Config.FB_FULL);
        interstitialAd.InterstitialAdDidLoad += () => { isLoadedFull = true; };
        interstitialAd.LoadAd();
    }

    public bool ShowInterstitial()
    {
        if (isLoadedFull)
        {
            // The flag drops before showing, so a second call requests a new ad instead of
            // reshowing this one.
            isLoadedFull = false;
            return interstitialAd.Show();
        }
        RequestInterstitial();
        return false;
    }

    public void RequestRewardAD()
    {
        isLoadedReward = false;
        rewardAd = new InterstitialAd(Config.FB_REWARD);
        rewardAd.InterstitialAdDidLoad += () => { isLoadedReward = true; };
        // The start callback is tied to the impression event rather than to opening.
        rewardAd.InterstitialAdWillLogImpression += () =>
        {
            if (AdsManager.OnStartBasedVideo != null)
            {
                AdsManager.OnStartBasedVideo();
            }
        };
        // The ad is watched to its end when it closes.
        rewardAd.InterstitialAdDidClose += () =>
        {
            if (AdsManager.OnRewardBasedVideo != null)
            {
                AdsManager.OnRewardBasedVideo();
            }
            if (AdsManager.OnCloseBasedVideo != null)
            {
                AdsManager.OnCloseBasedVideo();
            }
        };
        rewardAd.LoadAd();
    }
    public bool ShowRewardAD()
    {
        if (isLoadedReward)
        {
            isLoadedReward = false;
            return rewardAd.Show();
        }
        RequestRewardAD();
        return false;
    }
}
