/*
 * Loads ad settings from Firebase Remote Config and copies them into the local statistics profile.
 * InitializeFirebase must run first, so keys missing on the server fall back to its defaults.
 * FetchDataAsync chains FetchComplete onto the fetch task. On a successful fetch, FetchComplete
 * activates the values and sets isFirebaseFetched. Unity's per-frame Update sees that flag, writes
 * the typed values through SaveFirebaseConfigToLocal and resets the flag, so the save happens once
 * per successful fetch.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Firebase.RemoteConfig;
using System.Collections.Generic;

using Simple_Utility_Template;

public class RemoteConfigManager : Singleton_Template<RemoteConfigManager>
{
    public bool isFirebaseInitialized;
    public bool isFirebaseFetched;

    public void InitializeFirebase()
    {
        System.Collections.Generic.Dictionary<string, object> defaults = new System.Collections.Generic.Dictionary<string, object>();

        // Defaults are all strings. GetDataByKey converts them to long or bool when asked, so
        // numeric defaults must be digit strings, for example 1.ToString() giving "1".
        defaults.Add("is_playable", "true");
        defaults.Add("is_playable_happytube", "true");
        defaults.Add("ads_priority", 1.ToString());
        defaults.Add("ads_inter_interval", AdsManager.AD_INTERSTITIAL_INTERVAL.ToString());
        defaults.Add("ads_inter_free", AdsManager.AD_INTERSTITIAL_FREE.ToString());
        defaults.Add("ads_show_banner", "true");

        FirebaseRemoteConfig.SetDefaults(defaults);
        Debug.Log("RemoteConfig configured and ready!");

        isFirebaseInitialized = true;
    }

    public Task FetchDataAsync()
    {
        Debug.Log("Fetching data...");

        // Values cached within the last 12 hours can satisfy this fetch instead of a new request
        // to the server.
        Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.FromHours(12));
        return fetchTask.ContinueWith(FetchComplete);
    }

    private void FetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.Log("Fetch completed successfully!");
        }

        // The fetch status is read from the config info whatever the task outcome was, so a
        // faulted task can still end in the Failure branch.
        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Activation makes the fetched values visible to GetValue. Without it,
                // GetDataByKey would keep returning defaults or earlier values.
                FirebaseRemoteConfig.ActivateFetched();
                Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).", info.FetchTime));

                // Update reads this flag and saves the values.
                isFirebaseFetched = true;

            Debug.Log("JORDAN - FIREBASE REMOTE ads_priority = " + GetDataByKey("ads_priority", "string"));
            Debug.Log("JORDAN - FIREBASE REMOTE ads_inter_interval = " + GetDataByKey("ads_inter_interval", "string"));
            Debug.Log("JORDAN - FIREBASE REMOTE ads_inter_free = " + GetDataByKey("ads_inter_free", "string"));
            Debug.Log("JORDAN - FIREBASE REMOTE ads_show_banner = " + GetDataByKey("ads_show_banner", "string"));

            break;

            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        Debug.Log("Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }
                break;

            case LastFetchStatus.Pending:
                Debug.Log("Latest Fetch call still pending.");
                break;
        }
    }

    /// <summary>
    /// The type string selects the typed getter, and any unrecognised type falls back to the string
    /// value. The result is boxed, so callers must unbox to the exact type returned, such as long
    /// for "long".
    /// </summary>
    public object GetDataByKey(string key, string type = "string")
    {
        switch (type)
        {
            case "string":
                return FirebaseRemoteConfig.GetValue(key).StringValue;
            case "long":
                return FirebaseRemoteConfig.GetValue(key).LongValue;
            case "double":
                return FirebaseRemoteConfig.GetValue(key).DoubleValue;
            case "bool":
                return FirebaseRemoteConfig.GetValue(key).BooleanValue;
        }

        return FirebaseRemoteConfig.GetValue(key).StringValue;
    }

    void Start()
    {
       
    }

    void Update()
    {      
        if(isFirebaseFetched)
        {            
            SaveFirebaseConfigToLocal();
                       
            // Clearing the flag stops the profile from being saved again on every later frame.
            isFirebaseFetched = false;
        }
    }

    /// <summary>
    /// The fetched ad settings go into the local profile, which AdsManager loads at the next start.
    /// </summary>
    public void SaveFirebaseConfigToLocal()
    {
        LocalStatisticsTracker.TrackingData data = LocalStatisticsTracker.Instance.Data;
        // The boxed value must be unboxed as long before narrowing, because casting a boxed long
        // straight to int throws. For example, the string "180" becomes 180L and then 180.
        data.adsData.AdInterInterval = (int)(long)GetDataByKey("ads_inter_interval", "long");
        data.adsData.AdInterFree = (int)(long)GetDataByKey("ads_inter_free", "long");
        data.adsData.AdShowBanner = (bool)GetDataByKey("ads_show_banner", "bool");
        data.adsData.AdPriority = (int)(long)GetDataByKey("ads_priority", "long");
        // Writes the updated profile to storage so the values survive a restart.
        LocalStatisticsTracker.Instance.Save();
    }
}
