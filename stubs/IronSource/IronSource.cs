// Stand-in for ironSource's IronSource agent: banners, rewarded videos and interstitials, nothing shown or paid.
using System.Collections.Generic;

public class IronSource
{
    // What the availability checks answer; false by default because the game learns the outcome only
    // through its own IronSourceEventHandler, which forwards IronSourceEvents. Tests may change them.
    public static bool RewardedVideoAvailable = false;
    public static bool InterstitialAvailable = false;
    // Recorded: banner state and the ads shown, in order ("rewardedVideo" or "interstitial").
    public static bool BannerShown;
    public static readonly List<string> Shown = new List<string>();

    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey) { }

    public void displayBanner() => BannerShown = true;
    public void hideBanner() => BannerShown = false;

    public bool isRewardedVideoAvailable() => RewardedVideoAvailable;
    public bool isInterstitialReady() => InterstitialAvailable;

    // A frame later: rewarded, then closed.
    public void showRewardedVideo()
    {
        Shown.Add("rewardedVideo");
        SdkRunner.Later(() =>
        {
            IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement("DefaultRewardedVideo", "", 0));
            IronSourceEvents.RaiseRewardedVideoAdClosed();
        });
    }

    // A frame later: closed.
    public void showInterstitial()
    {
        Shown.Add("interstitial");
        SdkRunner.Later(IronSourceEvents.RaiseInterstitialAdClosed);
    }
}
