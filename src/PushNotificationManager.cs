/*
 * Schedules local reminder notifications for when the app is paused or closed, and removes them
 * when it comes back. Scheduling runs only after initNotification has stored an opt-in flag in
 * PlayerPrefs. On pause or quit, the ids 1 to NOTIFICATION_DAYS are cancelled and then scheduled
 * again, one per day, each with a random message. On resume, they are cancelled and cleared
 * without being rescheduled.
 */
using UnityEngine;

using Simple_Utility_Template;

public class PushNotificationManager : Singleton_Template<PushNotificationManager>
{
    private const int NOTIFICATION_DAYS = 3;
    /// <summary>
    /// One day in milliseconds (24 × 60 × 60 × 1000), so notification i fires i days after
    /// scheduling: 1, 2 and 3 days.
    /// </summary>
    private const long NOTIFICATION_INTERVAL = 86400000;
    private bool canPushNotification = false;

    private readonly string[] DEFAULT_NOTIFICATION_LIST = new string[]
    {
        "I miss you. Come back please.",
        "Time to relax a little bit. You earned it!",
        "Let's give yourself some me-time!",
        "It's a good day ahead. Come and enjoy the game!",
        "Hello there~~",
        "Let's play a game."
    };

    void Awake()
    {
       // Startup clears any notifications left from an earlier session.
       LocalNotification.ClearNotifications();
    }

    public bool CanPushNotification
    {
        get { return canPushNotification; }
        set { canPushNotification = value; }
    }

    public void initNotification()
    {        
        PlayerPrefs.SetInt("ALLOW_NOTIFICATION", 1);
        Debug.Log("JORDAN - NOTIFY INIT");
    }

    public void scheduleNotification()
    {        
        // The default of 0 means nothing is scheduled until initNotification has run once, and the
        // flag persists across launches.
        int ALLOW_NOTIFICATION = PlayerPrefs.GetInt("ALLOW_NOTIFICATION", 0);
        bool sendNotif = (ALLOW_NOTIFICATION == 1);

        if (!sendNotif) return;

        Debug.Log("JORDAN - NOTIFY SCHEDULE");

        for (int i = 1; i <= NOTIFICATION_DAYS; i++)
        {
            // The int overload of Random.Range excludes its maximum, so any index from 0 to Length
            // - 1 can be picked, and days may repeat a message.
            scheduleNotification(i, i * NOTIFICATION_INTERVAL, DEFAULT_NOTIFICATION_LIST[Random.Range(0, DEFAULT_NOTIFICATION_LIST.Length)]);
        }
    }

    public void scheduleNotification(int id, long nextMs, string sNotificationText)
    {
        LocalNotification.SendNotification(id, nextMs,
            Application.productName,
             sNotificationText,
             new Color32(0xff, 0x44, 0x44, 255),
             true, true, true, string.Empty, null, "default");
    }

    public void scheduleRepeatNotification(int id, long nextMs, long timeOutMs, string sNotificationText)
    {
        LocalNotification.SendRepeatingNotification(id, nextMs, timeOutMs,
            Application.productName,
            sNotificationText,
            new Color32(0xff, 0x44, 0x44, 255),
            true, true, true, string.Empty, null, "default");
    }

    public void clearNotification()
    {
        Debug.Log("JORDAN - NOTIFY CLEAR");

        // Cancels the same ids the scheduling loop uses, so the two loops must keep sharing
        // NOTIFICATION_DAYS.
        for (int i = 1; i <= NOTIFICATION_DAYS; i++)
        {
            LocalNotification.CancelNotification(i);
        }

        LocalNotification.ClearNotifications();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Cancelling before rescheduling restarts the three-day countdown from the moment of
            // this pause.
            clearNotification();

            scheduleNotification();
        }
        else
        {
            clearNotification();
        }
    }

    private void OnApplicationQuit()
    {
        clearNotification();

        scheduleNotification();
    }
}
