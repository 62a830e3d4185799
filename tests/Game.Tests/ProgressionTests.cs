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
}
