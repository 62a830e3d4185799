using System;
using System.IO;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Offers, the bee, ads, remote config and tracking (jobs J16-J18).
[Collection("EngineHost")]
public class OffersAdsTests : IDisposable
{
    readonly string previous = EngineHost.DataPath;
    readonly string folder = Path.Combine(Path.GetTempPath(), "j16to18-" + Guid.NewGuid().ToString("N"));

    public OffersAdsTests()
    {
        Advertisement.Shown.Clear();
        IronSource.Shown.Clear();
        AppLovin.Shown.Clear();
        GameAnalytics.DesignEvents.Clear();
    }

    public void Dispose()
    {
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
        IronSource.RewardedVideoAvailable = IronSource.InterstitialAvailable = false;
        AppLovin.IncentInterstitialReady = false;
        EngineHost.Reset(previous);
        Directory.Delete(folder, true);
    }

    void Boot()
    {
        EngineHost.Reset(folder);
        Scenes.Install();
        Scenes.BuildBoot();
        Assert.True(EngineHost.RunUntil(() => ViewManager.instance != null && ViewManager.instance.currentView is GameplayView
            && TopBar.instance != null && TopBar.instance.topBar.anchoredPosition.y == 0f, 3600), Scenes.Describe());
    }

    static void Leave()
    {
        EngineHost.Pause(true);
        EngineHost.Quit();
    }

    // Shows a rewarded ad and returns what reached the caller's callback (null: nothing came).
    static bool? Rewarded()
    {
        bool? result = null;
        AdsManager.Instance.ShowRewardedAds(r => result = r);
        EngineHost.Run(3);
        return result;
    }

    [Fact]
    public void RewardedAdReachesCallerAndVipPlayerHasNoBanner()
    {
        Boot();
        // The remote priority (Unity) puts the banner on ironSource.
        Assert.Equal((true, false, true), (IronSource.BannerShown, AppLovin.BannerShown, AdsManager.Instance.IsShowingBannerAds));

        Assert.True(Rewarded());
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "Show Reward Ads", "Start ADS Unity rewardedVideo", "Complete ADS Unity rewardedVideo Success" }, GameAnalytics.DesignEvents);

        LocalStatisticsTracker.Instance.Data.playerData.isVipUser = true;
        Leave();
        Boot();
        Assert.Equal((false, false, false), (IronSource.BannerShown, AppLovin.BannerShown, AdsManager.Instance.IsShowingBannerAds));
    }

    [Fact]
    public void RewardedAdFallsBackNetworkByNetworkAndReportsASkip()
    {
        Boot();
        Advertisement.Ready = false;
        IronSource.RewardedVideoAvailable = true;
        Assert.True(Rewarded());
        IronSource.RewardedVideoAvailable = false;
        AppLovin.IncentInterstitialReady = true;
        Assert.True(Rewarded());
        AppLovin.IncentInterstitialReady = false;
        // Nothing rewarded is ready: an interstitial stands in, and the next ad is not locked out.
        IronSource.InterstitialAvailable = true;
        Assert.True(Rewarded());
        IronSource.InterstitialAvailable = false;
        Assert.True(Rewarded());
        Assert.Equal(new[] { "rewardedVideo", "interstitial" }, IronSource.Shown);
        Assert.Equal(new[] { "rewarded", "interstitial" }, AppLovin.Shown);

        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Skipped;
        Assert.False(Rewarded());
        Assert.Equal(1f, Time.timeScale);
    }
}
