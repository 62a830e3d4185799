// Stand-in for Firebase Remote Config's legacy static API (Firebase.RemoteConfig): a fetch completes with the defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public enum FetchFailureReason { Invalid, Throttled, Error }

    public struct ConfigInfo
    {
        public DateTime FetchTime { get; internal set; }
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public struct ConfigValue
    {
        internal string m_Value;

        public string StringValue => m_Value ?? "";
        public long LongValue => long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0L;
        public double DoubleValue => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0.0;
        public bool BooleanValue
        {
            get
            {
                switch (StringValue.ToLowerInvariant())
                {
                    case "1": case "true": case "t": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, string> s_Defaults = new Dictionary<string, string>();
        static ConfigInfo s_Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };
        static bool s_Fetched;

        public static ConfigInfo Info => s_Info;

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            lock (s_Defaults)
            {
                s_Defaults.Clear();
                if (defaults == null) return;
                foreach (var kv in defaults)
                    s_Defaults[kv.Key] = kv.Value is bool b ? (b ? "true" : "false") : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            }
        }

        // No server: the fetch succeeds at once and brings no values beyond the defaults.
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // cacheExpiration is ignored, so fetches never throttle, unlike the real API, which
            // can fail with Throttled.
            s_Info = new ConfigInfo { FetchTime = DateTime.UtcNow, LastFetchStatus = LastFetchStatus.Success };
            s_Fetched = true;
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            bool activated = s_Fetched;
            s_Fetched = false;
            return activated;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (s_Defaults)
                return new ConfigValue { m_Value = key != null && s_Defaults.TryGetValue(key, out var v) ? v : "" };
        }
    }
}
