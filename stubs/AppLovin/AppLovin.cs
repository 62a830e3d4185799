// Stand-in for AppLovin's legacy Unity plugin (static AppLovin class); nothing is shown or paid.
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
    // What IsIncentInterstitialReady answers; tests may change it.
    public static bool IncentInterstitialReady = false;
    // Recorded: banner state and the ads shown, in order ("rewarded" or "interstitial").
    public static bool BannerShown;
    public static readonly List<string> Shown = new List<string>();

    static string s_ListenerName;

    public static void SetSdkKey(string sdkKey) { }
    public static void InitializeSdk() { }
    public static void SetRewardedVideoUsername(string username) { }

    // Events go to onAppLovinEventReceived(string) on the active GameObject of this name.
    public static void SetUnityAdListener(string gameObjectName) => s_ListenerName = gameObjectName;

    public static void PreloadInterstitial() { }
    public static void LoadRewardedInterstitial() { }

    public static void ShowAd(float adPosX, float adPosY) => BannerShown = true;
    public static void HideAd() => BannerShown = false;

    public static bool IsIncentInterstitialReady() => IncentInterstitialReady;

    public static void ShowRewardedInterstitial()
    {
        Shown.Add("rewarded");
        Send("VIDEOBEGAN", "REWARDAPPROVEDINFO", "HIDDENREWARDED");
    }

    public static void ShowInterstitial()
    {
        Shown.Add("interstitial");
        Send("DISPLAYEDINTER", "HIDDENINTER");
    }

    // A frame later, like the plugin's UnitySendMessage.
    static void Send(params string[] events)
    {
        string listener = s_ListenerName;
        if (string.IsNullOrEmpty(listener)) return;
        SdkRunner.Later(() =>
        {
            foreach (var ev in events)
                GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
        });
    }
}
