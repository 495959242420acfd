using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager>
{
    public delegate void DelegateRewardBasedVideo();
    int countInitialization;

    int countRewardBasedVideo;

    public AdsAdMob theAdsAdmob;
    public AdsUnity theAdsUnity;
    public AdsFacebook theAdsFacebook;
    [HideInInspector]
    public int indextWaitVideoFull = 3;
    public static DelegateRewardBasedVideo OnRewardBasedVideo;
    public static DelegateRewardBasedVideo OnStartBasedVideo;
    public static DelegateRewardBasedVideo OnCloseBasedVideo;
    public bool isShowBanner;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }
    void CallAfterSecond()
    {
    }
    public void ShowInterstitialAds()
    {
    }

    bool SelectInterstitialAds(string numberAds)
    {
        switch (numberAds)
        {
            case "0":
                return theAdsAdmob.ShowInterstitial();
            case "1":
                return theAdsFacebook.ShowInterstitial();
            case "2":
                return theAdsUnity.ShowFullAD();
            default:
                return false;
        }
    }
    void LoadInterstitialAds(string typeAds)
    {
    }
    public void ShowRewardedVideo()
    {
    }

    bool SelectRewardedVideo(string numberAds)
    {
        return false;
    }
    void LoadRewardedVideo(string typeAds)
    {
    }
    public void RequestBannerAds()
    {
    }


    public void HideBanner()
    {
        isShowBanner = false;
        theAdsFacebook.HideBanner();
        theAdsAdmob.HideBanner();
    }
    public void ShowBanner()
    {
    }
}
