using System;
using System.IO;
using UnityEngine;
using Xunit;

// Boots the game from the example's boot scene until the garden screen is up.
static class TestBoot
{
    internal static void ToGarden()
    {
        Scenes.BuildBoot();
        Assert.True(EngineHost.RunUntil(() => ViewManager.instance != null && ViewManager.instance.currentView is GameplayView
            && TopBar.instance != null && TopBar.instance.topBar.anchoredPosition.y == 0f, 3600), Scenes.Describe());
    }
}

// A test's own data folder; afterwards the engine is reset onto the previous one and the folder goes.
public abstract class TestData : IDisposable
{
    readonly string previous = EngineHost.DataPath;
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

    public virtual void Dispose()
    {
        EngineHost.Reset(previous);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    // Boots on the test's data folder until the garden view shows.
    protected virtual void Boot()
    {
        EngineHost.Reset(folder);
        Scenes.Install();
        TestBoot.ToGarden();
    }

    // The player leaves: the game is paused, then quits.
    protected static void Leave()
    {
        EngineHost.Pause(true);
        EngineHost.Quit();
    }
}
