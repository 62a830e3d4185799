/*
 * Tests the specials dialog's VIP, time, quest, achievement and lucky-spin tabs on gardens booted
 * from a save seeded with a level and a gem count. Boot points the engine at the folder from
 * TestData before writing the save, so the game loads exactly the seeded values. TwoPots places
 * two level-1 pots through GardenTests, and Merge drops the first onto the second. That merge is
 * what advances the quest and achievement counters. OpenSpecials opens the dialog from its panel
 * button. Find, Click and Tap then work on the dialog that is visible at that moment.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The specials dialog (J24-J28), on a garden booted from a save of the given level.
[Collection("EngineHost")]
public class SpecialsTests : TestData
{
    /// <summary>
    /// Setting the data path before building the save makes SaveLocalData's output the save the
    /// boot reads. The optional edit runs last, so it can override level or gems.
    /// </summary>
    void Boot(int level, long gems, Action<DataController> edit = null)
    {
        EngineHost.Reset(folder);
        Scenes.Install();
        var save = new DataController();
        save.InitData();
        save.SaveLevel(level);
        save.SaveDiamon(gems);
        edit?.Invoke(save);
        save.SaveLocalData();
        TestBoot.ToGarden();
    }

    /// <summary>
    /// Looked up on every use, so it yields null once the dialog is hidden instead of keeping a
    /// stale reference.
    /// </summary>
    static SpecialDialog Specials => (SpecialDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiSpecials);

    static Transform Find(string path) => Specials.transform.Find(path);

    static void Click(string path) => Find(path).GetComponent<Button>().onClick.Invoke();

    static string Title => Scenes.Label(UINotify.Instance.transform, "panel/lblName");

    /// <summary>
    /// Unlike Click, which fires onClick directly, this goes through Button.OnPointerClick. That
    /// path does nothing for an inactive or non-interactable button, so double taps test the real
    /// guard.
    /// </summary>
    static void Tap(Transform button) => button.GetComponent<Button>().OnPointerClick(new PointerEventData(null));

    // Two level-1 pots on slots 1 and 2, the first dropped on the second.
    static void Merge()
    {
        PlantControl from = GardenTests.Plants.First(p => p.locationID == 1), to = GardenTests.Plants.First(p => p.locationID == 2);
        GardenTests.Drag(from, to.GetComponent<Collider2D>(), GardenTests.Slot(2));
        // Two seconds let the merge animation finish before counters and notifications are
        // checked.
        EngineHost.RunSeconds(2f);
    }

    static void TwoPots(DataController save)
    {
        GardenTests.Plant(save, 1, 1);
        GardenTests.Plant(save, 2, 1);
    }

    static void OpenSpecials()
    {
        GameplayView.instance.transform.Find("panel_buy/btn_specials").GetComponent<Button>().onClick.Invoke();
        EngineHost.Run(2);
    }

    [Fact]
    public void LockedVipSlotOpensVipTabAndLockedTabShowsItsLevel()
    {
        // Place level 7 gives locked VIP slots. Level 4 keeps the time tab locked, since it opens
        // at 5.
        Boot(4, 0, s => s.SaveMaxPlaceValue(7));
        LocationItems slot = Array.Find(UnityEngine.Object.FindObjectsOfType<LocationItems>(), l => l.isLock);
        Assert.NotNull(slot);
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(slot.transform.position), phase = TouchPhase.Began });
        EngineHost.Run(2);
        // Touches are cleared so the began touch is not seen again on later frames.
        Input.SetTouches();

        Assert.NotNull(Specials);
        Assert.True(Find("panels/panel_vip").gameObject.activeSelf);
        Assert.True(Find("panels/panel_vip/unlock").gameObject.activeSelf);
        Assert.False(Find("panels/panel_time").gameObject.activeSelf);

        // Switching tabs hides the VIP panel and shows the time panel's lock side with its level
        // text.
        Click("tabs/tab_time");
        Assert.False(Find("panels/panel_vip").gameObject.activeSelf);
        Assert.True(Find("panels/panel_time/lock").gameObject.activeSelf);
        Assert.False(Find("panels/panel_time/unlock").gameObject.activeSelf);
        Assert.Equal("Unlock at level 5", Scenes.Label(Specials.transform, "panels/panel_time/lock/lblLock"));

        // A tap on the slot behind the open dialog does not open it again on the VIP tab.
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(slot.transform.position), phase = TouchPhase.Began });
        EngineHost.Run(2);
        Input.SetTouches();
        // The dialog stays on the time tab, so the second tap did not reopen it.
        Assert.True(Find("panels/panel_time").gameObject.activeSelf);
    }

    [Fact]
    public void MergeCountsTodaysMergeQuestAnnouncesItAndItsClaimPaysOnce()
    {
        Boot(2, 0, TwoPots);
        var quests = LocalStatisticsTracker.Instance.Data.dailyQuestData;
        quests.InitNewDailyQuest(new[] { (int)GameDefine.Quest_Action.MERGE, (int)GameDefine.Quest_Action.EXCHANGE_SHOVEL });
        // Set to 29 so the single merge reaches the target of 30 and completes the quest.
        quests.UpdateQuestActionCount(GameDefine.Quest_Action.MERGE, 29);
        Merge();
        Assert.Equal(30, quests.GetQuestActionCount(GameDefine.Quest_Action.MERGE));
        Assert.Equal("Complete quest: \nMerge pots 30 times", Title);
        Assert.True(GameplayView.instance.transform.Find("panel_buy/btn_specials/notify").gameObject.activeSelf);

        OpenSpecials();
        Assert.True(Find("tabs/tab_quest/notify").gameObject.activeSelf);
        var row = Specials.GetComponentsInChildren<DailyQuestItemUIController>()[0].transform;
        Assert.Equal("30/30", Scenes.Label(row, "lblTargetProgress"));
        Tap(row.Find("btnClaim"));
        // The second tap must pay nothing: gems end at 5, not 10.
        Tap(row.Find("btnClaim"));
        EngineHost.Run(1);
        Assert.Equal(5, DataAPIManager.instance.GetDiamon());
        Assert.Equal("CLAIMED", Scenes.Label(row, "btnClaim/lblClaim"));
        Assert.False(Find("tabs/tab_quest/notify").gameObject.activeSelf);
    }

    [Fact]
    public void PotLevelReachedCountsItsAchievementAndTheClaimMovesToTheNextTier()
    {
        Boot(2, 0, TwoPots);
        var achievements = LocalStatisticsTracker.Instance.Data.achievementData;
        // Nine, so one merge to a level-2 pot reaches the first tier's target of 10.
        achievements.UpdateAchivementActionCount(GameDefine.Achievement_Action.GET_POT_LV2, 9);
        Merge();
        Assert.Equal(10, achievements.GetAchivementActionCount(GameDefine.Achievement_Action.GET_POT_LV2));
        Assert.Equal("Achievement Unlocked: \nGet 10 pots of level 2", Title);

        OpenSpecials();
        var row = Specials.GetComponentsInChildren<AchievementItemUIController>()
            .First(r => Scenes.Label(r.transform, "txtDescription") == "Get 10 pots of level 2").transform;
        Assert.Equal(("10/10", "CLAIM"), (Scenes.Label(row, "lblTargetProgress"), Scenes.Label(row, "btnClaim/lblClaim")));
        Tap(row.Find("btnClaim"));
        Tap(row.Find("btnClaim"));
        Assert.Equal(5, DataAPIManager.instance.GetDiamon());
        // The claim moves the row to the next tier: target 20, progress shown from 0, and a reward
        // of 10.
        Assert.Equal("Get 20 pots of level 2", Scenes.Label(row, "txtDescription"));
        Assert.Equal("0/20", Scenes.Label(row, "lblTargetProgress"));
        Assert.Equal("10", Scenes.Label(row, "reward/AlignGroup/lblAmount"));
    }

    [Fact]
    public void FreeSpinPaysAConfiguredRewardOncePerDay()
    {
        Boot(3, 0);
        // Only the gem slots can come up, so the reward shows in the gem count.
        var gifts = ConfigManager.Instance.LuckySpinConfig.dataArray;
        // Setting Rate to 0 changes the loaded config for this run, so only gem gifts can be
        // drawn.
        foreach (var gift in gifts)
            if (gift.ITEM_ID != GameDefine.ITEM_ID.GEM) gift.Rate = 0;
        OpenSpecials();
        Click("tabs/tab_spin");
        Assert.True(Find("panels/panel_spin/unlock/btn_free").gameObject.activeSelf);

        Click("panels/panel_spin/unlock/btn_free");
        var spin = Find("panels/panel_spin").GetComponent<LuckySpin>();
        Assert.True(spin.Spinning);
        // Runs up to 600 frames until the wheel stops. The assertion fails if it is still
        // spinning.
        Assert.True(EngineHost.RunUntil(() => !spin.Spinning, 600));
        var track = LocalStatisticsTracker.Instance.Data.luckySpinData;
        // The gift that was paid is the one whose entry in amoutRecieveGift is 1. Its index gives
        // the expected gem amount.
        int index = Array.IndexOf(track.amoutRecieveGift, 1);
        Assert.Equal(1, track.numberOfSpinTime);
        Assert.Equal(gifts[index].Amount, DataAPIManager.instance.GetDiamon());
        Assert.False(Find("panels/panel_spin/unlock/btn_free").gameObject.activeSelf);

        // Once the day's free spin is used, the button does nothing: the spin count stays 1 and
        // gems do not change.
        Click("panels/panel_spin/unlock/btn_free");
        Assert.False(spin.Spinning);
        Assert.Equal(1, track.numberOfSpinTime);
        Assert.Equal(gifts[index].Amount, DataAPIManager.instance.GetDiamon());
    }

    [Fact]
    public void TimeRowPaysHoursOfIncomeForGemsAndIsRefusedShortOfGems()
    {
        Boot(5, 100, s => { GardenTests.Plant(s, 1, 1); s.SaveMoney("0"); });
        OpenSpecials();
        Click("tabs/tab_time");
        var rows = Find("panels/panel_time/unlock").GetComponentsInChildren<TimeCollectItems>();
        Assert.Equal(4, rows.Length);

        // One hour of a level-1 pot's income, 1.2 a second, for 10 gems.
        rows[0].transform.Find("btn_gem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(90, DataAPIManager.instance.GetDiamon());
        Assert.Equal("4,320", Scenes.Label(GameplayView.instance.transform, "profits/lblMoney"));

        // The fourth row costs more than the 90 gems left, so gems and money stay as they were and
        // a confirm dialog appears.
        rows[3].transform.Find("btn_gem").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(90, DataAPIManager.instance.GetDiamon());
        Assert.Equal("4,320", Scenes.Label(GameplayView.instance.transform, "profits/lblMoney"));
        Assert.True(DialogManager.Instance.IsDialogVisible(DialogIndex.uiConfirm));
    }
}
