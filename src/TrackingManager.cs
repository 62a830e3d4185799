/*
 * Forwards analytics to the GameAnalytics SDK through one shared instance: InitTracking starts the
 * SDK, and each send method passes its arguments straight to a design or progression event.
 */
using GameAnalyticsSDK;
using Simple_Utility_Template;

/// <summary>
/// Sends the game's analytics events to GameAnalytics.
/// </summary>
public class TrackingManager : Singleton_Template<TrackingManager>
{
    public void InitTracking()
    {
        GameAnalytics.Initialize();
    }

    public void sendTracking(string eventName)
    {
        GameAnalytics.NewDesignEvent(eventName);
    }

    /// <summary>
    /// The value is sent as the design event's numeric value.
    /// </summary>
    public void sendTracking(string eventName, int value)
    {
        GameAnalytics.NewDesignEvent(eventName, value);
    }

    public void sendTrackingGAProgression(GAProgressionStatus status, string progression)
    {
        GameAnalytics.NewProgressionEvent(status, progression);
    }
}
