// The scenes the game loads, built as Unity would load them: the few plain objects a scene holds,
// and the project's prefabs from src/Resources for the rest. SceneManager asks Build for "Main".
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const string Boot = "Boot";
    public const string Main = "Main";

    public static void Install()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.BuildScenes = new[] { Boot, Main };
        SceneManager.SceneBuilder = Build;
    }

    public static void Build(string scene)
    {
        Console.WriteLine("[host] scene " + scene);
        if (scene == Boot) BuildBoot();
        else if (scene == Main) BuildMain();
        else throw new ArgumentException("no scene named " + scene);
    }

    // Boot: the loader, save data and scene loader under one root the loader keeps, the view canvas
    // under it (with the tutorial guide and the notice banner), the tutorial overlay and the store.
    public static void BuildBoot()
    {
        Plain("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        var boot = Plain("Boot", null, typeof(BootLoaderManager), typeof(DataAPIManager), typeof(LoadScenceManager));
        Plain("PushNotificationManager", boot.transform, typeof(PushNotificationManager));
        var canvas = Plain("Canvas", boot.transform, typeof(RectTransform), typeof(Canvas), typeof(FindCamera)).transform;
        Plain("ViewManager", canvas, typeof(RectTransform), typeof(ViewManager));
        Spawn("Prefab/MCPopup", canvas);
        Spawn("Prefab/UINotify", canvas);
        Spawn("Prefab/TutorialManager", null);
        Plain("IAPManager", null, typeof(SIS.IAPManager));
    }

    // Main: the camera, the garden (plants holder, shelves, effects, bee), the HUD canvas and the
    // dialog canvas, and the scene's singletons.
    public static void BuildMain()
    {
        Plain("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        Spawn("Prefab/Garden", null);
        var hud = Plain("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(FindCamera)).transform;
        Spawn("Prefab/TopBar", hud);
        Spawn("Prefab/Highlight", hud);
        Spawn("Prefab/BoostCutScene", hud);
        Spawn("Prefab/UnlockAnim", hud);
        Plain("TextNotify", hud, typeof(RectTransform), typeof(TextNotify));
        Plain("BundleRewardMovement", hud, typeof(RectTransform), typeof(BundleRewardMovement));
        Plain("SplashScene", hud, typeof(RectTransform), typeof(Image), typeof(SplashScene)).SetActive(false);
        var dialogs = Plain("DialogCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(FindCamera)).transform;
        Plain("DialogManager", dialogs, typeof(RectTransform), typeof(DialogManager));
        Plain("CheckRuleOffer", null, typeof(CheckRuleOffer));
        Plain("VipWatcherManager", null, typeof(VipWatcherManager));
        Spawn("Prefab/ShopManager", dialogs);
    }

    public static GameObject Plain(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static GameObject Spawn(string path, Transform parent)
    {
        var prefab = Resources.Load<GameObject>(path);
        if (prefab == null) throw new InvalidOperationException("missing prefab " + path);
        var go = UnityEngine.Object.Instantiate(prefab, parent, false);
        go.name = prefab.name;
        return go;
    }

    // What the screen shows: the current view, money and income, for the host's log and tests.
    public static string Describe()
    {
        var view = ViewManager.instance != null ? ViewManager.instance.currentView : null;
        if (view == null) return "no view";
        string text = "view " + view.viewIndex;
        if (view is GameplayView)
            text += ", money " + Label(view.transform, "profits/lblMoney") + ", income " + Label(view.transform, "profits/lblMoneyPerSecond");
        return text;
    }

    public static string Label(Transform root, string path)
    {
        var t = root.Find(path);
        return t != null ? t.GetComponent<TextMeshProUGUI>().text : null;
    }
}
