/*
 * Shows banner, interstitial and rewarded ads through three SDKs (Unity Ads, IronSource, AppLovin)
 * and turns their results into game callbacks. InitAds loads the gating settings from the local
 * profile, starts all three SDKs and shows or hides the banner; LoadConfigFromFirebase can later
 * replace those settings from remote config. A rewarded request stores the caller's callback in
 * rewardAdsCallback. It then tries Unity, IronSource and AppLovin in turn, and falls back to a
 * forced interstitial flagged by isDisplayRewardIntersial. The Unity Ads and IronSource result
 * handlers queue their work on ExecuteOnMainThread for Update to run, while AppLovin events are
 * handled directly. m_bIsShowingAds blocks further rewarded requests until a handler clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Advertisements;
using DG.Tweening;
using FullSerializer;
using IRONSOURCE_PACKER;
using Simple_Utility_Template;
using UnityEngine.Events;
using GameAnalyticsSDK;

/// <summary>
/// One instance, kept alive across scene loads by Awake.
/// </summary>
public class AdsManager : Singleton_Template<AdsManager>
{

    /// <summary>
    /// Read as an int from AdPriority or ads_priority. Only APPLOVIN and ALL change behaviour, in
    /// ShowBanner and HideBanner; every other value, including an int outside 0 to 3, routes the
    /// banner to IronSource.
    /// </summary>
    public enum AdsDisplayType
    {
        APPLOVIN,
        UNITY,
        IRONSRC,
        ALL
    }

    public enum AdsRewardType
    {
        TYPE_1,
        TYPE_2,
        TYPE_3,
        NONE
    }

    /// <summary>
    /// Zone of the Unity ad in flight, so AdCallbackhandler can tell a rewarded video from an
    /// interstitial; reset to empty once a result is handled.
    /// </summary>
    private string m_currentUnityZone = string.Empty;

    /// <summary>
    /// Filled by the Unity Ads and IronSource result handlers and emptied by Update, so reward
    /// callbacks and the time and audio changes happen inside a frame update.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    /// <summary>
    /// Minimum seconds between unforced interstitials: if the last one was shown at time t, a
    /// request passes only once now is later than t plus 120 seconds.
    /// </summary>
    public static int AD_INTERSTITIAL_INTERVAL = 120;

    /// <summary>
    /// Number of refused interstitial requests that m_freePassInter must reach before one is shown;
    /// with 0 that part of the gate always passes.
    /// </summary>
    public static int AD_INTERSTITIAL_FREE = 0;

    public static bool AD_SHOW_BANNER = true;

    public static int AD_INTERSTITIAL_RESUME_DELAY = 60;

    public static AdsDisplayType m_iAdsType = AdsDisplayType.UNITY;

    public AdsRewardType m_thisRewardType = AdsRewardType.NONE;

    /// <summary>
    /// Set by _showRewardedVideoAds after it starts an ad and cleared by the result handlers; while
    /// it is true, a new rewarded request returns without ever calling its callback.
    /// </summary>
    private bool m_bIsShowingAds;

    private bool m_bIsShowingBannerAds;

    /// <summary>
    /// UTC time of the last interstitial, loaded from the local profile and written back by
    /// ShowInterstitial; ShowRewardedAds also stamps it, so a rewarded ad pushes back the next
    /// interstitial too.
    /// </summary>
    public DateTime m_lastShowInter;

    public int m_freePassInter = 0;

    private const string UNITY_GAME_ID = "YOUR_UNITY_GAME_ID";

    private const string IRONSRC_GAME_ID = "YOUR_IRONSOURCE_APP_KEY";

    private const string APPLOVIN_SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";

    private const string APPLOVIN_REWARDAD_USERNAME = "SydaLix User";

    /// <summary>
    /// Pending result for the current rewarded request; each handler that calls it then sets it to
    /// null, so a later event for the same ad pays nothing.
    /// </summary>
    private Action<bool> rewardAdsCallback;
    /// <summary>
    /// Reports false for the same request, but only the Skipped case of AdCallbackhandler uses it.
    /// </summary>
    private Action skipRewardAdCallback;

    private Action intersialCallback;

    /// <summary>
    /// True while an interstitial stands in for a rewarded ad; closing that interstitial through
    /// AppLovin or IronSource, or finishing it through Unity, then pays the reward.
    /// </summary>
    private bool isDisplayRewardIntersial;

    public bool IsShowingBannerAds
    {
        get
        {
            return m_bIsShowingBannerAds;
        }
        set
        {
            m_bIsShowingBannerAds = value;
        }
    }

    public void Awake()
    {
        // Keeps the manager and its static queue's consumer alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Runs the queued actions on the main thread.
    void Update()
    {
        while (ExecuteOnMainThread.Count > 0)
        {
            Debug.Log("KAI- EVOKLE REWARD!!");
            // Looping until the queue is empty also runs actions that earlier actions queue during
            // the same frame.
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }

    public void InitAds()
    {
        // Settings load first, so the banner choice below uses the saved AD_SHOW_BANNER and
        // m_iAdsType.
        LoadConfigFromLocalProfile();
        Singleton_Template<IronSourceEventHandler>.Instance.InitAds(IRONSRC_GAME_ID);
        Advertisement.Initialize(UNITY_GAME_ID, false);
        AppLovin.SetSdkKey(APPLOVIN_SDK_KEY);
        AppLovin.InitializeSdk();
        AppLovin.SetRewardedVideoUsername(APPLOVIN_REWARDAD_USERNAME);
        // AppLovin's event listener and its first interstitial and rewarded loads are set up three
        // frames after initialization; its events then reach onAppLovinEventReceived.
        StartCoroutine(UtilityHandler.WaitForFrames(3, () =>
        {
            Debug.Log("Has set Listener for applovin");
            AppLovin.SetUnityAdListener("AdsManager");
            AppLovin.PreloadInterstitial();
            AppLovin.LoadRewardedInterstitial();
        }));
        if (AD_SHOW_BANNER == true)
        {
            ShowBanner();
        }
        else
        {
            HideBanner();
        }
    }

    public void LoadConfigFromLocalProfile()
    {
        AD_INTERSTITIAL_INTERVAL = Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.AdInterInterval;
        AD_INTERSTITIAL_FREE = Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.AdInterFree;
        AD_SHOW_BANNER = Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.AdShowBanner;
        // AdPriority is cast straight to the enum: 0 APPLOVIN, 1 UNITY, 2 IRONSRC, 3 ALL.
        m_iAdsType = (AdsDisplayType)Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.AdPriority;
        m_lastShowInter = Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.AdInterLastShow;
    }

    /// <summary>
    /// Every remote value is fetched as a string and parsed. A malformed value makes int.Parse or
    /// bool.Parse throw, leaving the settings before it already replaced. m_lastShowInter and the
    /// banner are left as they are.
    /// </summary>
    public void LoadConfigFromFirebase()
    {

        AD_INTERSTITIAL_INTERVAL = int.Parse((string) Singleton_Template<RemoteConfigManager>.Instance.GetDataByKey("ads_inter_interval", "string"));
        AD_INTERSTITIAL_FREE = int.Parse((string)Singleton_Template<RemoteConfigManager>.Instance.GetDataByKey("ads_inter_free", "string"));
        AD_SHOW_BANNER = bool.Parse((string)Singleton_Template<RemoteConfigManager>.Instance.GetDataByKey("ads_show_banner", "string"));
        m_iAdsType = (AdsDisplayType)int.Parse((string)Singleton_Template<RemoteConfigManager>.Instance.GetDataByKey("ads_priority", "string"));
    }

    public void ShowBanner()
    {
        // AppLovin shows the banner for APPLOVIN and ALL; UNITY and IRONSRC both use IronSource,
        // since Unity Ads banners are not used.
        if (m_iAdsType == AdsDisplayType.APPLOVIN || m_iAdsType == AdsDisplayType.ALL)
        {
            AppLovin.ShowAd(-10000, -50000);
        }
        else
        {
            IronSource.Agent.displayBanner();
        }
        // The flag is set whether or not an SDK actually had a banner to show.
        m_bIsShowingBannerAds = true;
    }

    public void HideBanner()
    {
        // AppLovin's banner is hidden only for APPLOVIN and ALL, but IronSource's banner is hidden
        // for every priority.
        if (m_iAdsType == AdsDisplayType.APPLOVIN || m_iAdsType == AdsDisplayType.ALL)
        {
            AppLovin.HideAd();
        }
        IronSource.Agent.hideBanner();
        m_bIsShowingBannerAds = false;
    }

    /// <summary>
    /// Wraps cb so that a finished ad first records the WATCH_ADS daily quest action. Tracking and
    /// the m_lastShowInter stamp happen even when _showRewardedVideoAds refuses because an ad is
    /// already showing, and then cb is never called.
    /// </summary>
    public void ShowRewardedAds(Action<bool> cb)
    {
        Singleton_Template<TrackingManager>.Instance.sendTracking("Show Reward Ads", 1);
        _showRewardedVideoAds(isFinished => { if (isFinished) DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.WATCH_ADS); cb(isFinished); });
        m_lastShowInter = DateTime.UtcNow;
    }

    /// <summary>
    /// Tries Unity's rewardedVideo zone, then IronSource, then AppLovin, and as a last resort a
    /// forced interstitial whose close pays the reward. For example, with Unity not ready and
    /// IronSource ready, IronSource shows, and its reward or close event answers cb.
    /// </summary>
    private void _showRewardedVideoAds(Action<bool> cb)
    {
        if (m_bIsShowingAds)
        {
            Debug.Log("KAI - ADS SHOWING!!");
            return;
        }

        rewardAdsCallback = cb;
        skipRewardAdCallback = () => cb(false);
        
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("LEO - SHOW REWARD AD START UNITY");
            ShowUnityAd("rewardedVideo");
        }
        else if (IronSource.Agent.isRewardedVideoAvailable())
        {
            Debug.Log("LEO - SHOW REWARD AD START IRONSRC");
            IronSource.Agent.showRewardedVideo();
        }
        else if (AppLovin.IsIncentInterstitialReady())
        {
            Debug.Log("LEO - SHOW REWARD AD START APPLOVIN");
            AppLovin.ShowRewardedInterstitial();
        }
        else
        {
            Debug.Log("LEO - SHOW REWARD AD START ALTERNATIVE");
            // force bypasses the interval and free-pass gate, so the fallback always attempts an
            // ad; if neither Unity nor IronSource is ready, it calls AppLovin.ShowInterstitial
            // without checking readiness.
            ShowInterstitial(true);
            isDisplayRewardIntersial = true;
        }
        // Set last, so it stays true even when ShowInterstitial's IronSource branch cleared it
        // during the fallback.
        m_bIsShowingAds = true;
    }


    public void ShowInterstitialWithPopup(Action action, bool force = false)
    {
        // The action runs only when an interstitial was attempted, not when the gate keeps it
        // closed; a refused request counts toward the free pass, as in ShowInterstitial.
        if ((m_lastShowInter.AddSeconds(AD_INTERSTITIAL_INTERVAL) < DateTime.UtcNow && m_freePassInter >= AD_INTERSTITIAL_FREE) || force)
        {
            ShowInterstitial(force);
            if(action != null)
            {
                // Runs as soon as the ad has been requested, before it closes.
                action();
            }
        }
        else
            m_freePassInter++;
    }

    public void ShowInterstitial(bool force = false)
    {
        // Passes when the interval has elapsed and the refusal count has reached
        // AD_INTERSTITIAL_FREE, or when forced. With interval 120 and free 2, and 120 seconds
        // gone, the first two calls are refused and raise m_freePassInter to 2, and the third
        // passes. Showing does not reset the count.
        if ((m_lastShowInter.AddSeconds(AD_INTERSTITIAL_INTERVAL) < DateTime.UtcNow && m_freePassInter >= AD_INTERSTITIAL_FREE) || force)
        {

            if (Advertisement.IsReady("video"))
            {
                Debug.Log("LEO - SHOW INTER AD START UNITY");
                ShowUnityAd("video");
            }
            else if (IronSource.Agent.isInterstitialReady())
            {
                Debug.Log("LEO - SHOW INTER AD START IRONSRC");
                IronSource.Agent.showInterstitial();
                // This branch clears the busy flag and reward type right away; the close arrives
                // later through IronSource_onIntersialAdClose.
                m_thisRewardType = AdsRewardType.NONE;
                m_bIsShowingAds = false;
            }
            else
            {
                Debug.Log("LEO - SHOW INTER AD START APPLOVIN ALTERNATIVE");
                AppLovin.ShowInterstitial();
            }

            Singleton_Template<TrackingManager>.Instance.sendTracking("Show Inter Ads", 1);
            m_lastShowInter = DateTime.UtcNow;
            // Stored in the profile data that LoadConfigFromLocalProfile reads, so the interval
            // carries over to the next InitAds.
            Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.AdInterLastShow = m_lastShowInter;
        }
        else
        {
            m_freePassInter++;
        }
    }

    /// <summary>
    /// Handles AppLovin's event strings directly on the caller's thread, without the queue. Display
    /// events pause time and audio, and hide events resume them. A reward is paid on
    /// REWARDAPPROVEDINFO, or on HIDDENINTER when that interstitial was the rewarded fallback.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        Debug.Log("KAI - Apploving receivent!!");
        Debug.Log(ev);

        if (string.Equals(ev,"DISPLAYEDINTER") || string.Equals(ev, "VIDEOBEGAN"))
        {
            // A time scale of 0 stops time-scaled gameplay while the ad covers the screen.
            Time.timeScale = 0;
            AudioListener.pause = true;
            Singleton_Template<TrackingManager>.Instance.sendTrackingGAProgression(GAProgressionStatus.Start, "ADS Applovin");
            Singleton_Template<TrackingManager>.Instance.sendTracking("Start ADS Applovin");
        }
            
        if (string.Equals(ev, "HIDDENINTER") || string.Equals(ev, "HIDDENREWARDED"))
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
            Singleton_Template<TrackingManager>.Instance.sendTrackingGAProgression(GAProgressionStatus.Complete, "ADS Applovin");
            Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Applovin");
        }

        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            if (rewardAdsCallback != null)
            {
                rewardAdsCallback(true);
            }
            rewardAdsCallback = null;
            Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.watchRewardAdsTime++;
        }
        else if(ev.Contains("LOADEDREWARDED"))
        {
            Debug.Log("LEO - SHOW REWARD AD APPLOVIN LOADEDREWARDED");
        }
        else if(ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("LEO - SHOW REWARD AD APPLOVIN LOADREWARDEDFAILED");
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Loads the next rewarded ad after this one closes, so IsIncentInterstitialReady can
            // be true for the next request.
            AppLovin.LoadRewardedInterstitial();
        }

        if (ev.Contains("DISPLAYEDINTER"))
        {
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // Preloads the next interstitial. A closed fallback interstitial then pays the reward
            // as watched, because closing is the only signal it gives.
            AppLovin.PreloadInterstitial();

            if (isDisplayRewardIntersial == true)
            {
                isDisplayRewardIntersial = false;
                if (rewardAdsCallback != null)
                {
                    rewardAdsCallback(true);
                }
                rewardAdsCallback = null;
                Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.watchRewardAdsTime++;
            }
        }

        // Every AppLovin event, load events included, clears the busy flag and the reward type.
        m_thisRewardType = AdsRewardType.NONE;
        m_bIsShowingAds = false;
    }

    public void ShowUnityAd(string zone = "")
    {
        // An empty zone becomes null for the Unity Ads calls, while m_currentUnityZone keeps the
        // empty string for the tracking labels.
        m_currentUnityZone = zone;
        if(zone == string.Empty)
        {
            zone = null;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        // When the zone is not ready, nothing is shown and no result callback arrives, so time
        // keeps running and the caller's busy flag stays as it set it.
        if (Advertisement.IsReady(zone))
        {
            Time.timeScale = 0;
            AudioListener.pause = true;
            Singleton_Template<TrackingManager>.Instance.sendTrackingGAProgression(GAProgressionStatus.Start, "ADS Unity " + m_currentUnityZone);
            Singleton_Template<TrackingManager>.Instance.sendTracking("Start ADS Unity " + m_currentUnityZone);
            Advertisement.Show(zone, options);
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        // Copied because m_currentUnityZone is cleared at the end of this method, before the
        // queued actions run in Update.
        string zone = m_currentUnityZone;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("LEO - SHOW REWARD AD UNITY SUCCESS");
                // Pays on a finished rewardedVideo, or on a finished video zone that stood in for
                // a rewarded ad with a callback still pending.
                if (m_currentUnityZone == "rewardedVideo" || (m_currentUnityZone == "video" && isDisplayRewardIntersial && rewardAdsCallback != null))
                {
                    ExecuteOnMainThread.Enqueue(() =>
                    {
                        Time.timeScale = 1;
                        AudioListener.pause = false;
                        Singleton_Template<TrackingManager>.Instance.sendTrackingGAProgression(GAProgressionStatus.Complete, "ADS Unity " + zone);
                        Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Unity " + zone + " Success");
                        // rewardAdsCallback is read when the action runs in Update, not when it
                        // was queued.
                        rewardAdsCallback(true);
                        rewardAdsCallback = null;
                        isDisplayRewardIntersial = false;
                        Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.watchRewardAdsTime++;
                    });
                }
                else
                {
                    // A finished interstitial that pays nothing: time and audio run again.
                    ExecuteOnMainThread.Enqueue(() =>
                    {
                        Time.timeScale = 1;
                        AudioListener.pause = false;
                    });
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("LEO - SHOW REWARD AD UNITY SKIPPED");
                // A skip reports false through skipRewardAdCallback and drops the pending reward
                // callback without calling it.
                ExecuteOnMainThread.Enqueue(() =>
                {
                    Time.timeScale = 1;
                    AudioListener.pause = false;
                    Singleton_Template<TrackingManager>.Instance.sendTrackingGAProgression(GAProgressionStatus.Complete, "ADS Unity");
                    Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Unity " + zone + " Skipped");
                    if (skipRewardAdCallback != null)
                    {
                        skipRewardAdCallback();
                        skipRewardAdCallback = null;
                    }
                    rewardAdsCallback = null;
                });
                break;
            case ShowResult.Failed:
                Debug.Log("LEO - SHOW REWARD AD UNITY FAILED");
                ExecuteOnMainThread.Enqueue(() =>
                {
                    Time.timeScale = 1;
                    AudioListener.pause = false;
                    Singleton_Template<TrackingManager>.Instance.sendTrackingGAProgression(GAProgressionStatus.Complete, "ADS Unity");
                    Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Unity " + zone + " Failed");
                    if (rewardAdsCallback != null)
                    {
                        rewardAdsCallback(false);
                        rewardAdsCallback = null;
                    }
                });
                break;
        }
        // These reset right away, before the queued actions run, so a new request can start
        // between the result and its handling.
        m_thisRewardType = AdsRewardType.NONE;
        m_bIsShowingAds = false;
        m_currentUnityZone = string.Empty;
    }

    /// <summary>
    /// Pauses time and waits one frame so the ad can start. It then polls Advertisement.isShowing
    /// each frame; yield return null still resumes at time scale 0. Finally it restores the saved
    /// scale.
    /// </summary>
    private IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0.0f;

        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }

        Time.timeScale = currentTimeScale;
    }

    /// <summary>
    /// IronSource reward event, deferred to the main thread, where it pays true and clears the
    /// flags.
    /// </summary>
    public void IronSource_onRewardAds(IronSourcePlacement obj){
        ExecuteOnMainThread.Enqueue(() => {
            Debug.Log("LEO - SHOW REWARD AD SUCCESS IRONSRC");
            Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Ironsrc Success");
            if (rewardAdsCallback != null)
            {
                rewardAdsCallback(true);
                rewardAdsCallback = null;
            }
            m_thisRewardType = AdsRewardType.NONE;
            m_bIsShowingAds = false;
        });
    }

    /// <summary>
    /// Deferred to the main thread; a skip ends the pending request with false.
    /// </summary>
    public void IronSource_onAdsSkipped()
    {
        ExecuteOnMainThread.Enqueue(() =>
        {
            Debug.Log("LEO - SHOW REWARD AD SKIPPED IRONSRC");
            Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Ironsrc Skipped");
            if (rewardAdsCallback != null)
            {
                rewardAdsCallback(false);
                rewardAdsCallback = null;
            }
            m_thisRewardType = AdsRewardType.NONE;
            m_bIsShowingAds = false;
        });
    }

    /// <summary>
    /// The result depends on which event is queued first: after a reward event the callback is
    /// already null and the close only clears the flags, while a close that comes first ends the
    /// request with false.
    /// </summary>
    public void IronSource_onRewardAdsClosed(){
        ExecuteOnMainThread.Enqueue(() => {
            Debug.Log("LEO - SHOW REWARD AD CLOSED IRONSRC");
            Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Ironsrc Closed");
            if (rewardAdsCallback != null)
            {
                rewardAdsCallback(false);
                rewardAdsCallback = null;
            }
            m_thisRewardType = AdsRewardType.NONE;
            m_bIsShowingAds = false;
        });
    }

    /// <summary>
    /// Pays the reward only when this interstitial was the rewarded fallback;
    /// isDisplayRewardIntersial is cleared only when a callback was pending.
    /// </summary>
    public void IronSource_onIntersialAdClose(){
        ExecuteOnMainThread.Enqueue(() => {

            Debug.Log("LEO - SHOW Intersial AD CLOSED IRONSRC");
            Singleton_Template<TrackingManager>.Instance.sendTracking("Complete ADS Ironsrc Closed");
            m_bIsShowingAds = false;
            if (isDisplayRewardIntersial == true)
            {
                if (rewardAdsCallback != null)
                {
                    rewardAdsCallback(true);
                    rewardAdsCallback = null;
                    isDisplayRewardIntersial = false;
                }
            }
        });
    }

    /// <summary>
    /// Counts paid rewards; only the AppLovin and Unity reward paths increment it.
    /// </summary>
    public int GetTotalAdsViewed()
    {
        return Singleton_Template<LocalStatisticsTracker>.Instance.Data.adsData.watchRewardAdsTime;
    }

    /// <summary>
    /// True when any rewarded source is ready, or when the Unity video zone or an IronSource
    /// interstitial is ready to serve as the fallback.
    /// </summary>
    public bool IsRewardAdAvailable()
    {
        bool isAvailable = false;

        if (Advertisement.IsReady("rewardedVideo") || AppLovin.IsIncentInterstitialReady() || IronSource.Agent.isRewardedVideoAvailable() ||
            Advertisement.IsReady("video") || IronSource.Agent.isInterstitialReady())
        {
            isAvailable = true;
        }
        return isAvailable;
    }
}
