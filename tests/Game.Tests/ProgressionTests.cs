using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level up, feature unlocks, upgrades and boosts (jobs J12-J15).
[Collection("EngineHost")]
public class ProgressionTests : TestData
{
    // Boots a new save with the tutorial done, then again on the save as the edit leaves it.
    void Start(Action<DataController> edit)
    {
        Boot();
        LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial = true;
        Leave();
        var save = new DataController();
        save.InitData();
        save.SaveTimeOff(0);
        edit(save);
        save.SaveLocalData();
        Boot();
    }

    // One grade 1 plant on slot 1 and no money.
    static void OnePlant(DataController save)
    {
        save.AddTreeSaveInfo(1, 1, "0", true, null);
        save.SaveTreeOwn(1);
        save.SaveMoney("0");
    }

    static Transform Dialog(DialogIndex index)
    {
        var dialog = DialogManager.Instance.GetVisibleDialogById(index);
        return dialog != null ? dialog.transform : null;
    }

    static void Click(Transform root, string path) => root.Find(path).GetComponent<Button>().onClick.Invoke();

    static string TopBarLabel(string path) => Scenes.Label(TopBar.instance.transform, path);

    // Money the plant's three leaves of 2 pay in their first cycle (J2's), bonus and boost applied.
    static string FirstCycleMoney()
    {
        EngineHost.RunSeconds(8f);
        return GameplayManager.Instance.allMoney;
    }

    // Level 7 at full exp: the level-up dialog lists level 8's rewards; its claim pays them.
    [Fact]
    public void EnoughExpOpensLevelUpAndItsClaimPaysTheRewards()
    {
        Start(s => { s.SaveLevel(7); s.SaveExp(60); });
        TopBar.instance.UpdateExp();
        var dialog = Dialog(DialogIndex.uiLevel_Up);
        var rewards = dialog.GetComponentsInChildren<RewardItems>();
        Assert.Equal(("8", 2), (Scenes.Label(dialog, "reward/icon/lblLevel"), rewards.Length));
        Assert.Equal(("11", "16"), (Scenes.Label(rewards[0].transform, "lblNum"), Scenes.Label(rewards[1].transform, "lblNum")));
        Assert.Equal((8, 0, "8", "0/76"), (DataAPIManager.instance.GetLevel(), DataAPIManager.instance.GetExp(), TopBarLabel("barName/lblLevel"), TopBarLabel("barName/lblExp")));

        Click(dialog, "btn_claim");
        Assert.Null(Dialog(DialogIndex.uiLevel_Up));
        Assert.Equal(("11", "16"), (TopBarLabel("barGem/lblNum"), TopBarLabel("barShovel/lblNum")));
    }

    // Level 1 at full exp: level 2 unlocks the quests. The cut-scene runs through its clips, the
    // unlock dialog names the feature and, closed, brings out the specials button; plants take taps.
    [Fact]
    public void LevelThatUnlocksAFeatureRunsTheUnlockSequence()
    {
        Start(s => { OnePlant(s); s.SaveExp(6); });
        var specials = GameplayView.instance.transform.Find("panel_buy/btn_specials").gameObject;
        Assert.False(specials.activeSelf);
        TopBar.instance.UpdateExp();
        Click(Dialog(DialogIndex.uiLevel_Up), "btn_claim");
        var unlock = UnlockAnimManager.Instance;
        Assert.True(unlock.isCutScene && GameplayManager.Instance.cutSceneBG.activeSelf);

        EngineHost.RunSeconds(3.1f);
        Assert.False(GameplayManager.Instance.cutSceneBG.activeSelf);
        var dialog = Dialog(DialogIndex.uiUnlock);
        Assert.Equal("QUEST_ACHIEVEMENT", Scenes.Label(dialog, "lblFeature"));
        Click(dialog, "btn_claim");
        Assert.Null(Dialog(DialogIndex.uiUnlock));
        Assert.True(specials.activeSelf);

        PlantControl plant = GameplayManager.Instance.GetComponentInChildren<PlantControl>();
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(plant.transform.position), phase = TouchPhase.Began });
        EngineHost.Run(1);
        plant.SendMessage("OnMouseUp");
        Input.SetTouches();
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("tap_effect") && p.isPlaying);
    }

    // Upgrades cost shovels: short of them the shop is offered; level 2 waits for level 1; a bought
    // level pays its shovels, shows the upgrade dialog and adds its percent to the leaves' income.
    [Fact]
    public void UpgradeBoughtWithShovelsRaisesIncomeAndOpensLevelsInOrder()
    {
        Start(OnePlant);
        ButtonBuyBonusItems Row(int level) => Array.Find(GameplayView.instance.GetComponentsInChildren<ButtonBuyBonusItems>(),
            b => b.id == 0 && b.levelBonus == level);
        void Buy(int level) => Row(level).Button.OnPointerClick(null);
        Buy(1);
        EngineHost.RunSeconds(1f);
        Click(Dialog(DialogIndex.uiConfirm), "yes_no/btn_yes");
        Assert.NotNull(Dialog(DialogIndex.uiShop_Shovel));
        DialogManager.Instance.HideDialog(DialogIndex.uiShop_Shovel);

        DataAPIManager.instance.SaveShovel("10");
        EngineHost.Run(1);
        Buy(2);
        Assert.Equal(("10", false), (DataAPIManager.instance.GetShovel(), DataAPIManager.instance.GetBonusData(0, 2).isBought));
        Assert.Equal("Buy level 1 first", Scenes.Label(Row(2).transform, "Lock/lblLock"));
        Buy(1);
        Assert.Equal(("9", "9"), (DataAPIManager.instance.GetShovel(), TopBarLabel("barShovel/lblNum")));
        Assert.Equal("PRODUCT - LV.1", Scenes.Label(Dialog(DialogIndex.uiUpgrade), "lblUpgrade"));
        Assert.False(Row(2).transform.Find("Lock").gameObject.activeSelf);
        GameplayView.instance.UpdateMoney("0");
        Assert.Equal("6.6", FirstCycleMoney());

        // After a restart the bought level shows as owned and cannot be bought again; level 2 can.
        Leave();
        Boot();
        Assert.True(Row(1).transform.Find("Owned").gameObject.activeSelf);
        Buy(1);
        Buy(2);
        Assert.Equal(("3", 20), (DataAPIManager.instance.GetShovel(), DataAPIManager.instance.GetBonusProduct()));
    }

    // A speed boost: refused without gems; with them it costs its price, which rises, plays the
    // cut-scene and doubles income; it outlasts a restart and ends when its time has passed.
    [Fact]
    public void SpeedBoostBoughtWithGemsDoublesIncomeUntilItExpires()
    {
        Start(OnePlant);
        Transform Row() => GameplayView.instance.transform.Find("panel_buy/panel_boost/list/boost_1");
        Click(Row(), "btn_gem");
        Assert.Equal("Not enough gems. Get more in the shop?", Scenes.Label(Dialog(DialogIndex.uiConfirm), "lblContent"));
        Assert.False(GameplayManager.Instance.boost);

        DataAPIManager.instance.SaveDiamon(20);
        Click(Row(), "btn_gem");
        Assert.Equal(("5", "16"), (TopBarLabel("barGem/lblNum"), Scenes.Label(Row(), "btn_gem/TextMeshPro Text")));
        var cutScene = BoostCutSceneManager.Instance;
        Assert.Equal("effect_1", cutScene.transform.Find("img1").GetComponent<Image>().sprite.name);
        Assert.True(GameplayManager.Instance.cutSceneBG.activeSelf);
        EngineHost.RunSeconds(2.6f);
        Assert.False(GameplayManager.Instance.cutSceneBG.activeSelf);
        Assert.Equal("12", FirstCycleMoney());

        Leave();
        Boot();
        Assert.True(GameplayManager.Instance.boost);
        Assert.Matches("^04m [0-5][0-9]s$", Scenes.Label(Row(), "lblPrice (3)"));
        // A speed boost reward adds its time.
        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.SUPER_SPEED, 1);
        EngineHost.Run(1);
        Assert.StartsWith("09m", Scenes.Label(Row(), "lblPrice (3)"));
        var data = DataAPIManager.instance.GetBoostData(1);
        DataAPIManager.instance.SaveBoostInfo(1, data.time - (ulong)TimeSpan.TicksPerMinute * 10, data.limitTime, true);
        EngineHost.Run(1);
        Assert.False(GameplayManager.Instance.boost);
        Assert.True(Row().Find("btn_gem").gameObject.activeSelf);

        // The golden box, for a watched ad: three or four boxes on the free slots.
        Click(Row().parent.Find("boost_0"), "btn_free");
        EngineHost.Run(2);
        Assert.InRange(GameplayManager.Instance.GetComponentsInChildren<BoxControl>().Length, 3, 4);
    }
}
