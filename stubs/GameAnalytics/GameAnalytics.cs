// Stand-in for GameAnalytics' Unity SDK (GameAnalyticsSDK): events are recorded, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined = 0, Start = 1, Complete = 2 }

    public class GameAnalytics : MonoBehaviour
    {
        // Recorded: design event ids, and progression events as "<status>:<progression01>".
        public static bool Initialized;
        public static readonly List<string> DesignEvents = new List<string>();
        public static readonly List<string> ProgressionEvents = new List<string>();

        public static void Initialize() => Initialized = true;

        public static void NewDesignEvent(string eventName) => DesignEvents.Add(eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => DesignEvents.Add(eventName);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            ProgressionEvents.Add(progressionStatus + ":" + progression01);
    }
}
