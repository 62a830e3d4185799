using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The specials dialog (J24-J28), on a garden booted from a save of the given level.
[Collection("EngineHost")]
public class SpecialsTests : IDisposable
{
    readonly string previous = EngineHost.DataPath;
    readonly string folder = Path.Combine(Path.GetTempPath(), "specials-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        EngineHost.Reset(previous);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    void Boot(int level, long gems, string sunPerSecond = "0", int maxPlace = 1)
    {
        EngineHost.Reset(folder);
        Scenes.Install();
        var save = new DataController();
        save.InitData();
        save.SaveLevel(level);
        save.SaveDiamon(gems);
        save.SaveSunPerSecond(sunPerSecond);
        save.SaveMaxPlaceValue(maxPlace);
        save.SaveLocalData();
        Scenes.BuildBoot();
        Assert.True(EngineHost.RunUntil(() => ViewManager.instance != null && ViewManager.instance.currentView is GameplayView
            && TopBar.instance != null && TopBar.instance.topBar.anchoredPosition.y == 0f, 3600), Scenes.Describe());
    }

    static SpecialDialog Specials => (SpecialDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiSpecials);

    static Transform Find(string path) => Specials.transform.Find(path);

    static void Click(string path) => Find(path).GetComponent<Button>().onClick.Invoke();

    static string Text(string path) => Find(path).GetComponent<TextMeshProUGUI>().text;

    static void OpenSpecials()
    {
        GameplayView.instance.transform.Find("panel_buy/btn_specials").GetComponent<Button>().onClick.Invoke();
        EngineHost.Run(2);
    }

    [Fact]
    public void LockedVipSlotOpensVipTabAndLockedTabShowsItsLevel()
    {
        Boot(4, 0, maxPlace: 7);
        LocationItems slot = Array.Find(UnityEngine.Object.FindObjectsOfType<LocationItems>(), l => l.isLock);
        Assert.NotNull(slot);
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(slot.transform.position), phase = TouchPhase.Began });
        EngineHost.Run(2);
        Input.SetTouches();

        Assert.NotNull(Specials);
        Assert.True(Find("panels/panel_vip").gameObject.activeSelf);
        Assert.True(Find("panels/panel_vip/unlock").gameObject.activeSelf);
        Assert.False(Find("panels/panel_time").gameObject.activeSelf);

        Click("tabs/tab_time");
        Assert.False(Find("panels/panel_vip").gameObject.activeSelf);
        Assert.True(Find("panels/panel_time/lock").gameObject.activeSelf);
        Assert.False(Find("panels/panel_time/unlock").gameObject.activeSelf);
        Assert.Equal("Unlock at level 5", Text("panels/panel_time/lock/lblLock"));
    }

    [Fact]
    public void FreeSpinPaysAConfiguredRewardOncePerDay()
    {
        Boot(3, 0);
        // Only the gem slots can come up, so the reward shows in the gem count.
        var gifts = ConfigManager.Instance.LuckySpinConfig.dataArray;
        foreach (var gift in gifts)
            if (gift.ITEM_ID != GameDefine.ITEM_ID.GEM) gift.Rate = 0;
        OpenSpecials();
        Click("tabs/tab_spin");
        Assert.True(Find("panels/panel_spin/unlock/btn_free").gameObject.activeSelf);

        Click("panels/panel_spin/unlock/btn_free");
        var spin = Find("panels/panel_spin").GetComponent<LuckySpin>();
        Assert.True(spin.Spinning);
        Assert.True(EngineHost.RunUntil(() => !spin.Spinning, 600));
        var track = LocalStatisticsTracker.Instance.Data.luckySpinData;
        int index = Array.IndexOf(track.amoutRecieveGift, 1);
        Assert.Equal(1, track.numberOfSpinTime);
        Assert.Equal(gifts[index].Amount, DataAPIManager.instance.GetDiamon());
        Assert.False(Find("panels/panel_spin/unlock/btn_free").gameObject.activeSelf);

        Click("panels/panel_spin/unlock/btn_free");
        Assert.False(spin.Spinning);
        Assert.Equal(1, track.numberOfSpinTime);
        Assert.Equal(gifts[index].Amount, DataAPIManager.instance.GetDiamon());
    }

    [Fact]
    public void TimeRowPaysHoursOfIncomeForGemsAndIsRefusedShortOfGems()
    {
        Boot(5, 100, "12");
        OpenSpecials();
        Click("tabs/tab_time");
        var rows = Find("panels/panel_time/unlock").GetComponentsInChildren<TimeCollectItems>();
        Assert.Equal(4, rows.Length);

        rows[0].transform.Find("btn_gem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(90, DataAPIManager.instance.GetDiamon());
        Assert.Equal("43,200", Scenes.Label(GameplayView.instance.transform, "profits/lblMoney"));

        rows[3].transform.Find("btn_gem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(90, DataAPIManager.instance.GetDiamon());
        Assert.Equal("43,200", Scenes.Label(GameplayView.instance.transform, "profits/lblMoney"));
        Assert.True(DialogManager.Instance.IsDialogVisible(DialogIndex.uiConfirm));
    }
}
