// Stand-in for Unity's Application and SystemInfo (values a device would report; settable by the host).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.DataPath;
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        public static string identifier { get; set; } = "com.example.idlegarden";
        public static string productName { get; set; } = "Idle Garden";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Unlike Unity, which passes the URL to the operating system to open, this stub only
        /// records it in EngineHost.LastOpenedUrl.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.LastOpenedUrl = url;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";
    }
}
