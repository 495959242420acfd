/*
 * Singleton that owns one wrapper per ad network and chooses among them. Networks are coded as
 * strings ("0" AdMob, "1" Audience Network, "2" Unity Ads), and FirebaseManager's two arrays give
 * the order to try for interstitials and rewarded videos. Start initializes the AdMob and Unity
 * SDKs; one second later it preloads each listed network that takes a request and asks for both
 * banners. The static delegates form the shared result channel: the wrappers invoke them when a
 * rewarded video starts, rewards or closes, and listeners assign them.
 */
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
        // The first instance survives scene loads and creates the wrappers that Start uses; any
        // later copy destroys its GameObject, so the wrappers exist once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            theAdsAdmob = new AdsAdMob();
            theAdsUnity = new AdsUnity();
            theAdsFacebook = new AdsFacebook();
        }
        else if (instance != null)
            Destroy(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // AdsFacebook has no init method, so only these two SDKs are started here.
        theAdsAdmob.Awake();
        theAdsUnity.Start();
        // Waits for FirebaseManager's orders of the networks.
        Invoke("CallAfterSecond", 1f);
    }
    void CallAfterSecond()
    {
        // Only codes "0" and "1" preload anything; AdsUnity checks readiness when it shows, so "2"
        // needs no request.
        foreach (string numberAds in Singleton<FirebaseManager>.Instance.arrStringFull)
        {
            LoadInterstitialAds(numberAds);
        }
        foreach (string numberAds in Singleton<FirebaseManager>.Instance.arrStringReward)
        {
            LoadRewardedVideo(numberAds);
        }
        RequestBannerAds();
    }
    // The networks are tried in FirebaseManager's order until one shows.
    public void ShowInterstitialAds()
    {
        foreach (string numberAds in Singleton<FirebaseManager>.Instance.arrStringFull)
        {
            // The loop stops at the first network that shows. AdMob and Facebook start a reload
            // whenever they return false, so a later call may succeed with them.
            if (SelectInterstitialAds(numberAds))
            {
                return;
            }
        }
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
            // Unknown codes count as not shown, so the loop moves on to the next entry.
            default:
                return false;
        }
    }
    void LoadInterstitialAds(string typeAds)
    {
        switch (typeAds)
        {
            case "0":
                theAdsAdmob.RequestInterstitial();
                break;
            case "1":
                theAdsFacebook.RequestInterstitial();
                break;
        }
    }
    public void ShowRewardedVideo()
    {
        foreach (string numberAds in Singleton<FirebaseManager>.Instance.arrStringReward)
        {
            if (SelectRewardedVideo(numberAds))
            {
                return;
            }
        }
    }

    bool SelectRewardedVideo(string numberAds)
    {
        switch (numberAds)
        {
            case "0":
                return theAdsAdmob.ShowRewardBasedVideo();
            case "1":
                return theAdsFacebook.ShowRewardAD();
            case "2":
                return theAdsUnity.ShowRewardedAd();
            default:
                return false;
        }
    }
    void LoadRewardedVideo(string typeAds)
    {
        switch (typeAds)
        {
            case "0":
                theAdsAdmob.RequestRewardBasedVideo();
                break;
            case "1":
                theAdsFacebook.RequestRewardAD();
                break;
        }
    }
    public void RequestBannerAds()
    {
        // Both banners are requested up front so ShowBanner can prefer Facebook and fall back to
        // AdMob.
        theAdsFacebook.RequestBanner();
        theAdsAdmob.RequestBanner();
    }


    public void HideBanner()
    {
        isShowBanner = false;
        // Both networks are hidden because either one may be the banner on screen.
        theAdsFacebook.HideBanner();
        theAdsAdmob.HideBanner();
    }
    public void ShowBanner()
    {
        isShowBanner = true;
        // AdMob is tried only when Facebook has no banner or fails to place it.
        if (!theAdsFacebook.ShowBanner())
        {
            theAdsAdmob.ShowBanner();
        }
    }
}
