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
