using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnity
{
    [HideInInspector]
    public bool isShow;
    public void Start()
    {
    }

    public void ShowVideo()
    {
    }

    public bool ShowFullAD()
    {
        return false;
    }

    void HandleShowResultFull(ShowResult result)
    {
    }

    public bool ShowRewardedAd()
    {
        return false;
    }
    void HandleShowResult(ShowResult result)
    {
    }
}
