/*
 * Hooks AdsManager's three handlers onto static ironSource events, then starts the SDK; each
 * InitAds call adds the handlers again.
 */
using Simple_Utility_Template;

namespace IRONSOURCE_PACKER
{
    /// <summary>
    /// Starts ironSource and hands its ad events to AdsManager.
    /// </summary>
    public class IronSourceEventHandler : Singleton_Template<IronSourceEventHandler>
    {
        public void InitAds(string appKey)
        {
            IronSourceEvents.onRewardedVideoAdRewardedEvent += AdsManager.Instance.IronSource_onRewardAds;
            IronSourceEvents.onRewardedVideoAdClosedEvent += AdsManager.Instance.IronSource_onRewardAdsClosed;
            IronSourceEvents.onInterstitialAdClosedEvent += AdsManager.Instance.IronSource_onIntersialAdClose;
            // Handlers are attached first, so events from the first ads reach AdsManager.
            IronSource.Agent.init(appKey);
        }
    }
}
