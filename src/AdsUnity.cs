/*
 * Thin wrapper over Unity Ads that uses the "video" placement for full-screen ads and
 * "rewardedVideo" for rewarded ones. Nothing is loaded ahead of time: each Show checks that its
 * placement is ready and returns false otherwise, so AdsManager tries the next network.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnity
{
    [HideInInspector]
    public bool isShow;
    public void Start()
    {
        Advertisement.Initialize(Config.UNITY_ID_APP);
    }

    public void ShowVideo()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public bool ShowFullAD()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video", new ShowOptions { resultCallback = HandleShowResultFull });
            return true;
        }
        return false;
    }

    void HandleShowResultFull(ShowResult result)
    {
    }

    public bool ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
            return true;
        }
        return false;
    }
    void HandleShowResult(ShowResult result)
    {
        // A reward is sent only for a finished view; skipped or failed views send nothing, and
        // this wrapper sends no start or close callback.
        if (result == ShowResult.Finished && AdsManager.OnRewardBasedVideo != null)
        {
            AdsManager.OnRewardBasedVideo();
        }
    }
}
