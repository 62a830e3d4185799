// Stand-in for Unity Ads' Advertisement API (UnityEngine.Advertisements); nothing is shown and nothing paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // What IsReady answers and what a shown ad reports; tests may change them.
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;
        // Placements shown, in order (null is the default placement).
        public static readonly List<string> Shown = new List<string>();

        public static bool isInitialized { get; private set; }
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady(string placementId) => Ready;

        // The result arrives a frame later, on the player loop.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = Ready ? Result : ShowResult.Failed;
            if (Ready)
            {
                Shown.Add(placementId);
                isShowing = true;
            }
            SdkRunner.Later(() =>
            {
                isShowing = false;
                showOptions?.resultCallback?.Invoke(result);
            });
        }
    }
}
