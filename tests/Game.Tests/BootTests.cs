/*
 * Boots the game twice in one fresh temporary data folder, first on a new save and then after
 * setting the saved money to 12345 from outside, each time running the host until the garden shows
 * the expected money; the host's previous path is restored afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class BootTests
{
    // The garden screen: the money view is current, the top bar has slid in, the money label shows.
    static bool InGarden(string money)
    {
        var view = ViewManager.instance != null ? ViewManager.instance.currentView : null;
        return view is GameplayView && view.gameObject.activeInHierarchy
            && TopBar.instance != null && TopBar.instance.topBar.anchoredPosition.y == 0f
            && Scenes.Label(view.transform, "profits/lblMoney") == money;
    }

    [Fact]
    public void BootReachesGardenOnNewSaveAndWithSavedMoney()
    {
        string previous = EngineHost.DataPath;
        string folder = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
        try
        {
            EngineHost.Reset(folder);
            Scenes.Install();
            Scenes.BuildBoot();
            Assert.True(EngineHost.RunUntil(() => InGarden("60"), 3600), Scenes.Describe());
            EngineHost.Pause(true);
            EngineHost.Quit();

            var save = new DataController();
            save.InitData();
            save.SaveMoney("12345");
            save.SaveLocalData();

            EngineHost.Reset(folder);
            // Same folder, so this boot reads the edited save; Install is not repeated.
            Scenes.BuildBoot();
            // The saved 12345 is shown with a thousands separator as 12,345.
            Assert.True(EngineHost.RunUntil(() => InGarden("12,345"), 3600), Scenes.Describe());
        }
        finally
        {
            EngineHost.Reset(previous);
            Directory.Delete(folder, true);
        }
    }
}
