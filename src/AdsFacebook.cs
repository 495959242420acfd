using AudienceNetwork;
using UnityEngine;


public class AdsFacebook
{

    public AdView adView;
    public AdPosition currentAdViewPosition;
    public InterstitialAd interstitialAd;
    public InterstitialAd rewardAd;



    public bool isLoadedFull;
    public bool isLoadedReward;
    public void RequestBanner()
    {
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
        return false;
    }

    public void RequestInterstitial()
    {
    }

    public bool ShowInterstitial()
    {
        return true;
    }

    public void RequestRewardAD()
    {
    }
    public bool ShowRewardAD()
    {
        return true;
    }
}
