/*
 * Drives the menu scene through the GameTest harness. Each test seeds PlayerPrefs, files or a test
 * server, then calls Start. It then scripts clicks and waits with Run and checks the rendered
 * Screen text, the Output log or saved prefs. Prefs and files are written before Start because the
 * menu reads them while loading. The tests cover the reward timer, rewarded video, shop purchases,
 * store-gated star packs, server-fed game lists and dialogs, the ad network order and the volume
 * settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Builds only a 24-byte image header: a fixed 16-byte prefix, then the width at offset 16 and
    /// the height at offset 20. BitConverter gives host byte order, so Reverse puts the most
    /// significant byte first on a little-endian host. For example, 540 becomes 00 00 02 1C. The
    /// promotion test writes this to disk so that code reading the size gets known numbers.
    /// </summary>
    static byte[] Png(int width, int height)
    {
        byte[] png = new byte[24];
        new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
        BitConverter.GetBytes(width).Reverse().ToArray().CopyTo(png, 16);
        BitConverter.GetBytes(height).Reverse().ToArray().CopyTo(png, 20);
        return png;
    }

    /// <summary>
    /// Keeps only log lines starting with "ad: ", so tests can count ad events and check their
    /// order without other output getting in the way.
    /// </summary>
    string[] AdLines()
    {
        return Output.ToString().Split('\n').Where(l => l.StartsWith("ad: ")).ToArray();
    }

    [Fact]
    public void J1_OpeningShowsSavedStarsHighScoreAndSkin()
    {
        PlayerPrefs.SetInt("Stars", 42);
        PlayerPrefs.SetInt("HightScore", 7);
        PlayerPrefs.SetInt("ButtonIndexShop", 2);
        Start();
        Assert.Contains("TextStars | \"42\"", Screen);
        Assert.Contains("\"Hight Score: 7\"", Screen);
        // The saved shop index is zero-based while the skin image names are one-based, so index 2
        // shows SnakeImage3.
        Assert.Contains("SnakeImage3(Clone)", Screen);
    }

    [Fact]
    public void J2_RewardGivesFlyingStarsOnceEveryTwoHours()
    {
        Start();
        Run("click GameMenu.Reward", "wait 2");
        // The two-second wait lets the flying stars land before the saved count and the label are
        // read.
        Assert.Equal(3 * Config.RATE_STARS, PlayerPrefs.GetInt("Stars"));
        Assert.Contains("TextStars | \"" + 3 * Config.RATE_STARS + "\"", Screen);
        // The timer has already run a few seconds of its two hours, so it reads 01:59:5x. The
        // second click finds no button and leaves the stars unchanged.
        Assert.Matches("TextTimeReward \\| \"01:59:5\\d\"", Screen);
        Assert.DoesNotContain("ButtonReward", Screen);
        Run("click GameMenu.Reward", "wait 2");
        Assert.Equal(3 * Config.RATE_STARS, PlayerPrefs.GetInt("Stars"));
    }

    [Fact]
    public void RewardTimerFollowsTheSavedUnlockTime()
    {
        // TimeStartReward holds the DateTime ticks at which the reward unlocks. Thirty minutes
        // ahead shows 00:29:5x or 00:30:00, depending on when the label is drawn.
        PlayerPrefs.SetString("TimeStartReward", DateTime.Now.AddMinutes(30).Ticks.ToString());
        Start();
        Assert.Matches("\"00:(29:5\\d|30:00)\"", Screen);
        Assert.DoesNotContain("ButtonReward", Screen);
        // An unlock time of now means the reward is ready, so the button is back and the hiding
        // image is gone.
        PlayerPrefs.SetString("TimeStartReward", DateTime.Now.Ticks.ToString());
        Start();
        Assert.Contains("ButtonReward", Screen);
        Assert.DoesNotContain("ImageRewardHide", Screen);
    }

    [Fact]
    public void J3_RewardedVideoGivesFlyingStars()
    {
        Start();
        // Waiting 1.5 s first lets the rewarded ad load. Exactly one ad line then proves one video
        // was shown for the click.
        Run("wait 1.5", "click GameMenu.ShowRewardBasedVideo", "wait 2");
        Assert.Single(AdLines());
        Assert.Equal(3 * Config.RATE_STARS, PlayerPrefs.GetInt("Stars"));
    }

    [Fact]
    public void J4_ShopBuysWithStarsSelectsAndCancels()
    {
        PlayerPrefs.SetInt("Stars", 150);
        Start();
        // With 150 stars, the skin at index 2 costs 200, so the purchase must be refused and the
        // stars left as they were.
        Run("click GameMenu.ShowShop", "click Scrollview.GoToButton 2", "wait 1");
        Assert.Contains("TextPrice | \"200\"", Screen);
        Run("click GameMenu.BuySnake");
        Assert.Equal(150, PlayerPrefs.GetInt("Stars"));
        Assert.Contains("ButtonBuySnake", Screen);
        // Index 1 costs 100, so 150 - 100 leaves 50, and Buy is replaced by Select.
        Run("click Scrollview.GoToButton 1", "wait 1", "click GameMenu.BuySnake");
        Assert.Equal(50, PlayerPrefs.GetInt("Stars"));
        Assert.Contains("ButtonSelectSnake", Screen);
        Assert.DoesNotContain("ButtonBuySnake", Screen);
        // Selecting saves index 1, swaps the shown skin to SnakeImage2 and closes the shop.
        Run("click GameMenu.SelectSnake");
        Assert.Contains("SnakeImage2(Clone)", Screen);
        Assert.DoesNotContain("SnakeImage1(Clone)", Screen);
        Assert.DoesNotContain("PanelShop", Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("ButtonIndexShop"));
        Run("click GameMenu.ShowShop", "wait 1");
        Assert.Contains("ButtonSelectSnake", Screen);
        Run("click GameMenu.CancelShop");
        Assert.DoesNotContain("PanelShop", Screen);
    }

    [Theory]
    [InlineData(0, "0.99$", 100)]
    [InlineData(1, "2.99$", 450)]
    [InlineData(2, "3.99$", 1000)]
    public void J5_StarPacksAreUnpaidUnlessTheStoreApproves(int pack, string label, int stars)
    {
        Start();
        // Before approval the test store refuses the purchase, so a notification appears and the
        // Stars key is never created.
        Run("click GameMenu.ShowBuyInApp", "click ScrollviewInApp.GoToButton " + pack, "wait 1", "click GameMenu.BuyInApp");
        Assert.Contains("TextBuyInApp | \"" + label + "\"", Screen);
        Assert.Contains("TextNotification | \"You do not buy this package\"", Screen);
        Assert.False(PlayerPrefs.HasKey("Stars"));
        // Approves the product matching the pack index, for example pack 1 maps to IAP2, so the
        // repeated click pays 450 stars.
        UnityPurchasing.ApprovePurchase(new[] { IAPManager.IAP1, IAPManager.IAP2, IAPManager.IAP3 }[pack]);
        Run("click GameMenu.BuyInApp");
        Assert.Equal(stars, PlayerPrefs.GetInt("Stars"));
        Assert.Contains("TextStars | \"" + stars + "\"", Screen);
    }

    [Fact]
    public void J6_LeaderboardAndRateButtons()
    {
        Start();
        Run("click GameMenu.Leadboard", "click GameMenu.RateApp");
        // The leaderboard is opened through an Android call, which the harness logs to Output.
        // Rating opens Config.LINK_APP.
        Assert.Contains("android: com.helper.GameHelper.ShowLeaderboard()", Output.ToString());
        Assert.Contains("open url: " + Config.LINK_APP, Output.ToString());
    }

    [Fact]
    public void J7_OtherGamesComeFromTheServerWithCachedImages()
    {
        StartServer();
        Start();
        Run("wait 1");
        Assert.Contains("\"Block Tower\"", Screen);
        Assert.Contains("\"Star Runner\"", Screen);
        Assert.Contains("ButtonOtherApp(Clone) | sprite 200x200", Screen);
        Run("click ButtonGameOtherApp.Onclick");
        Assert.Contains("open url: https://play.example/", Output.ToString());
        // Counts the image requests before reloading the scene. An equal count afterwards shows
        // that the two buttons took their sprites from the disk cache.
        int images = server.Asked.Count(p => p.EndsWith(".png"));
        SceneManager.LoadScene("SceneMenu");
        Run("wait 1");
        Assert.Equal(2, Screen.Split('\n').Count(l => l.Contains("ButtonOtherApp(Clone) | sprite 200x200")));
        Assert.Equal(images, server.Asked.Count(p => p.EndsWith(".png")));
    }

    [Fact]
    public void OtherAppRetriesAfterAFailedRequestAndAsksTheStatusOnlyInTheWeek()
    {
        Start();
        Run("wait 1");
        // With no server yet, the request fails and no list appears. ProcessOtherApp is then
        // clicked to retry once the server is up.
        Assert.DoesNotContain("OtherApps", Screen);
        StartServer();
        Run("click OtherApp.ProcessOtherApp", "wait 0.5");
        // The status request is expected only while the day of the year is less than 7 days past
        // Config.DAY_RW_END.
        Assert.Equal(DateTime.Now.DayOfYear - Config.DAY_RW_END < 7, server.Asked.Contains("/status.php"));
        Assert.Contains("\"Block Tower\"", Screen);
    }

    [Fact]
    public void J8_StartUpDialogsShowTheUpdateThenTheCachedPromotion()
    {
        StartServer();
        Start();
        Run("wait 1");
        // The first start shows the update dialog in place of the promotion. The second Start then
        // shows the promotion image cached during the first run.
        Assert.Contains("TextUpdate | \"A new version is ready to download\"", Screen);
        Assert.DoesNotContain("DialogAds", Screen);
        Run("click DialogManager.UpdateMINERA");
        Assert.Contains("open url: https://play.example/update", Output.ToString());
        Start();
        Run("wait 1");
        // A 540x600 image is scaled by 2 to fill a 1080-wide view, giving 1080x1200.
        Assert.Contains("ImageAds | size 1080x1200 | sprite 540x600", Screen);
        Run("click DialogManager.OpenUrlAds");
        Assert.Contains("open url: https://play.example/promo", Output.ToString());
    }

    [Fact]
    public void PromotionTooTallForTheWidthFitsTheHeight()
    {
        Directory.CreateDirectory(Path.Combine(DataPath, "Images"));
        File.WriteAllBytes(Path.Combine(DataPath, "Images", "tall"), Png(540, 1200));
        // The pref names a file under DataPath/Images, so no server is needed for this dialog.
        PlayerPrefs.SetString("FILENAME_IMG_ADS_101", "tall");
        Start();
        Run("wait 1");
        // Fitting 540x1200 to the width would give 1080x2400, which is too tall. The height is
        // fitted to 1920 instead: the scale is 1.6, giving 864x1920.
        Assert.Contains("ImageAds | size 864x1920 | sprite 540x1200", Screen);
    }

    [Fact]
    public void J9_RemoteAdOrderComesFromFirebase()
    {
        string file = Path.Combine(DataPath, "database.json");
        File.WriteAllText(file, "{\"game_config\":{\"android\":{\"step_show_ads\":\"0,1\",\"step_show_gift\":\"0,1\"}}}");
        // The FIREBASE_DATABASE variable points the config load at a local JSON file whose ad and
        // gift orders both start with 0.
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE", file);
        Start();
        Run("wait 1.5");
        // The config arrives off the frame loop, so the test spins in real time, up to 5 s, until
        // the reward order reads "0".
        Assert.True(SpinWait.SpinUntil(() => Find<FirebaseManager>().arrStringReward[0] == "0", 5000));
        Run("click AdsManager.ShowInterstitialAds", "click AdsManager.ShowRewardedVideo");
        Assert.Equal(new[] { "ad: AdMob interstitial shown", "ad: AdMob rewarded shown" }, AdLines());
    }

    [Fact]
    public void J10_AdsManagerTriesTheNetworksInOrder()
    {
        Start();
        // With the default order, the first interstitial and the banner come from one network, and
        // the second interstitial falls to the next network.
        Run("wait 1.5", "click AdsManager.ShowInterstitialAds", "click AdsManager.ShowInterstitialAds", "click AdsManager.ShowBanner");
        Assert.Equal(new[] { "ad: Facebook interstitial shown", "ad: AdMob interstitial shown", "ad: Facebook banner shown" }, AdLines());
        Assert.True(Find<AdsManager>().isShowBanner);
        Run("click AdsManager.HideBanner");
        Assert.False(Find<AdsManager>().isShowBanner);
    }

    [Fact]
    public void SavedVolumesWinOverTheDefaults()
    {
        // Only the music volume is saved, so it stays at 0 while the effect volume keeps its
        // default of 1.
        PlayerPrefs.SetFloat("MUSIC_VOLUME", 0);
        Start();
        Assert.Contains("Music | volume 0", Screen);
        Assert.Contains("Effect | volume 1", Screen);
    }
}
