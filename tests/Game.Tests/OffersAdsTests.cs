using System;
using System.Reflection;
using System.Threading;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Offers, the bee, ads, remote config and tracking (jobs J16-J18).
[Collection("EngineHost")]
public class OffersAdsTests : TestData
{
    public OffersAdsTests()
    {
        Advertisement.Shown.Clear();
        IronSource.Shown.Clear();
        AppLovin.Shown.Clear();
        GameAnalytics.DesignEvents.Clear();
    }

    public override void Dispose()
    {
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
        IronSource.RewardedVideoAvailable = IronSource.InterstitialAvailable = false;
        AppLovin.IncentInterstitialReady = false;
        base.Dispose();
    }

    protected override void Boot()
    {
        // Static events outlive EngineHost.Reset; a device starts each run in a fresh process.
        foreach (var type in new[] { typeof(PromotionDialog), typeof(OfferDialog) })
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
        base.Boot();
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
    public void BeeFromTheTimerTappedOpensPromotionWhoseAdGrantsTheBoost()
    {
        Boot();
        DataAPIManager.instance.SaveLevel(7);
        EngineHost.RunSeconds(50f);
        Assert.False(BeeManager.Instance.haveBee);
        Assert.True(EngineHost.RunUntil(() => BeeManager.Instance.haveBee, 900));
        var bee = UnityEngine.Object.FindObjectOfType<BeeControl>().transform;
        Vector3 start = bee.position;
        EngineHost.RunSeconds(2f);
        Assert.NotEqual(start, bee.position);

        UnityEngine.Random.InitState(3);
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(bee.position), phase = TouchPhase.Began });
        EngineHost.Run(1);
        Input.SetTouches();
        Assert.False(bee.gameObject.activeSelf || BeeManager.Instance.haveBee);
        var promotion = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiPromotion).transform;
        Assert.True(promotion.Find("boosts/boost_1").gameObject.activeSelf);
        promotion.Find("btn_free").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        EngineHost.Run(3);
        Assert.False(DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion));
        Assert.True(DataAPIManager.instance.GetBoostData(1).bought);

        // The next bee comes a frequency later, flies its whole path and leaves at its end.
        Assert.True(EngineHost.RunUntil(() => BeeManager.Instance.haveBee, 61 * 60));
        var path = BeeManager.Instance.currentPath.lsPoint;
        Assert.True(EngineHost.RunUntil(() => !BeeManager.Instance.haveBee, 21 * 60));
        Assert.Equal((path[path.Count - 1], false), (bee.position, bee.gameObject.activeSelf));
    }

    // A tap on the plant: touched, then released.
    static void Tap(PlantControl plant, int times)
    {
        for (int i = 0; i < times; i++)
        {
            Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(plant.transform.position), phase = TouchPhase.Began });
            EngineHost.Run(1);
            plant.SendMessage("OnMouseUp");
            Input.SetTouches();
        }
        EngineHost.Run(1);
    }

    [Fact]
    public void TapOfferOpensAfterEnoughTapsInItsWindowAndNotUnderABlockingDialog()
    {
        Boot();
        LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial = true;
        Leave();
        var save = new DataController();
        save.InitData();
        save.AddTreeSaveInfo(1, 1, "0", true, null);
        save.SaveTreeOwn(1);
        save.SaveDiamon(25);
        save.SaveMoney("0");
        save.SaveTimeOff(0);
        save.SaveLocalData();
        Boot();
        var plant = GameplayManager.Instance.GetComponentInChildren<PlantControl>();
        bool Offer() => DialogManager.Instance.IsDialogVisible(DialogIndex.uiOffer);

        // Thirty taps within twenty seconds, but the profile covers the garden.
        TopBar.instance.starImg.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Tap(plant, 30);
        Assert.Equal((false, true), (Offer(), DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile)));
        DialogManager.Instance.HideDialog(DialogIndex.uiGarden_Profile);
        // The window closes 20 s (of play time) after the first tap and the count starts again.
        Tap(plant, 29);
        CheckRuleOffer.Instance.offerTapTimeSave -= 20;
        Tap(plant, 29);
        Assert.False(Offer());
        Tap(plant, 1);
        var offer = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiOffer).transform;
        Assert.Equal("Double tap power for 5 minutes", Scenes.Label(offer, "lblDescription"));

        offer.Find("btn_gem").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        EngineHost.Run(1);
        Assert.False(Offer());
        Assert.Equal((15L, true), (DataAPIManager.instance.GetDiamon(), DataAPIManager.instance.GetBoostData(3).bought));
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

    // The fetched ad settings are saved for the next start. A level-up claim asks for an
    // interstitial: the first is shown and the game runs again after it; the next, after a restart
    // and inside the interval kept from the first, is refused and counted as a free pass.
    [Fact]
    public void RemoteAdSettingsAndTheLastInterstitialOutlastARestart()
    {
        void ClaimLevelUp()
        {
            DataAPIManager.instance.SaveExp(100);
            TopBar.instance.UpdateExp();
            ((LevelUpDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiLevel_Up)).OnClaim();
            EngineHost.Run(5);
        }
        Boot();
        // The fetch completes off the main thread; its settings are saved on a frame after that.
        Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return LocalStatisticsTracker.Instance.Data.adsData.AdShowBanner; }, 200));
        var ads = LocalStatisticsTracker.Instance.Data.adsData;
        Assert.Equal((120, 0, true, 1), (ads.AdInterInterval, ads.AdInterFree, ads.AdShowBanner, ads.AdPriority));
        ClaimLevelUp();
        Assert.Equal(new[] { "video" }, Advertisement.Shown);
        Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
        Leave();

        Boot();
        Assert.True(AdsManager.Instance.m_lastShowInter > DateTime.UtcNow.AddMinutes(-1));
        ClaimLevelUp();
        Assert.Equal(new[] { "video" }, Advertisement.Shown);
        Assert.Equal(1, AdsManager.Instance.m_freePassInter);
    }
}
