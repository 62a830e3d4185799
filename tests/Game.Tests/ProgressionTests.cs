using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level up, feature unlocks, upgrades and boosts (jobs J12-J15).
[Collection("EngineHost")]
public class ProgressionTests : IDisposable
{
    readonly string previous = EngineHost.DataPath;
    readonly string folder = Path.Combine(Path.GetTempPath(), "j12to15-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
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

    static Transform Dialog(DialogIndex index)
    {
        var dialog = DialogManager.Instance.GetVisibleDialogById(index);
        return dialog != null ? dialog.transform : null;
    }

    static void Click(Transform root, string path) => root.Find(path).GetComponent<Button>().onClick.Invoke();

    // Level 1 at full exp: level 2 unlocks the quests; the cut-scene runs on its clip events, then the
    // unlock dialog names the feature and, closed, brings out the specials button.
    [Fact]
    public void LevelThatUnlocksAFeatureRunsTheUnlockSequence()
    {
        Boot();
        var specials = GameplayView.instance.transform.Find("panel_buy/btn_specials").gameObject;
        Assert.False(specials.activeSelf);
        DataAPIManager.instance.SaveExp(6);
        TopBar.instance.UpdateExp();
        Click(Dialog(DialogIndex.uiLevel_Up), "btn_claim");
        var unlock = UnlockAnimManager.Instance;
        Assert.True(unlock.isCutScene && GameplayManager.Instance.cutSceneBG.activeSelf);

        foreach (var clipEvent in new[] { "UnlockAnim", "EndAnim", "AgainAnim" })
            unlock.SendMessage(clipEvent);
        Assert.False(unlock.isCutScene || GameplayManager.Instance.cutSceneBG.activeSelf);
        var dialog = Dialog(DialogIndex.uiUnlock);
        Assert.Equal("QUEST_ACHIEVEMENT", Scenes.Label(dialog, "lblFeature"));
        Click(dialog, "btn_claim");
        EngineHost.Run(2);
        Assert.Null(Dialog(DialogIndex.uiUnlock));
        Assert.True(specials.activeSelf);
    }

    // Upgrades cost shovels: short of them the shop is offered; level 2 waits for level 1; a bought
    // level pays its shovels, shows the upgrade dialog and raises the bonus.
    [Fact]
    public void UpgradeBoughtWithShovelsRaisesIncomeAndOpensLevelsInOrder()
    {
        Boot();
        ButtonBuyBonusItems Row(int level) => Array.Find(GameplayView.instance.GetComponentsInChildren<ButtonBuyBonusItems>(),
            b => b.id == 0 && b.levelBonus == level);
        void Buy(int level) => Row(level).Button.OnPointerClick(null);
        DataAPIManager.instance.SaveShovel("0");
        EngineHost.Run(1);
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
        Assert.Equal(("8", "8", 10), (DataAPIManager.instance.GetShovel(), Scenes.Label(TopBar.instance.transform, "barShovel/lblNum"), GameplayManager.Instance.bonus));
        Assert.Equal("PRODUCT - LV.1", Scenes.Label(Dialog(DialogIndex.uiUpgrade), "lblUpgrade"));
        Assert.False(Row(2).transform.Find("Lock").gameObject.activeSelf);
    }

    // A speed boost: refused without gems; with them it costs its price, which rises, plays the
    // cut-scene and doubles income; it outlasts a restart and ends when its time has passed.
    [Fact]
    public void SpeedBoostBoughtWithGemsDoublesIncomeUntilItExpires()
    {
        Boot();
        Transform Row() => GameplayView.instance.transform.Find("panel_buy/panel_boost/list/boost_1");
        Click(Row(), "btn_gem");
        Assert.Equal("Not enough gems. Get more in the shop?", Scenes.Label(Dialog(DialogIndex.uiConfirm), "lblContent"));
        Assert.False(GameplayManager.Instance.boost);

        DataAPIManager.instance.SaveDiamon(20);
        Click(Row(), "btn_gem");
        Assert.Equal(("5", "16", true), (Scenes.Label(TopBar.instance.transform, "barGem/lblNum"), Scenes.Label(Row(), "btn_gem/TextMeshPro Text"), GameplayManager.Instance.boost));
        var cutScene = BoostCutSceneManager.Instance;
        Assert.Equal("effect_1", cutScene.transform.Find("img1").GetComponent<Image>().sprite.name);
        Assert.True(GameplayManager.Instance.cutSceneBG.activeSelf);
        cutScene.SendMessage("ReturnNewAnim");
        Assert.False(GameplayManager.Instance.cutSceneBG.activeSelf);

        EngineHost.Pause(true);
        EngineHost.Quit();
        Boot();
        Assert.True(GameplayManager.Instance.boost);
        Assert.StartsWith("04m", Scenes.Label(Row(), "lblPrice (3)"));
        var data = DataAPIManager.instance.GetBoostData(1);
        DataAPIManager.instance.SaveBoostInfo(1, data.time - (ulong)TimeSpan.TicksPerMinute * 5, data.limitTime, true);
        EngineHost.Run(1);
        Assert.False(GameplayManager.Instance.boost);
        Assert.True(Row().Find("btn_gem").gameObject.activeSelf);
    }
}
