// Stand-in for ironSource's IronSourceEvents and IronSourcePlacement.
using System;

public class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
    internal static void RaiseRewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void RaiseInterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();
}

public class IronSourcePlacement
{
    /// <summary>
    /// Drops its arguments, which ironSource's class keeps for its getters.
    /// </summary>
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount) { }
}
