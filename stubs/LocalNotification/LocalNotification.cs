// Stand-in for the Unity Android Notifications plugin's LocalNotification: scheduled notifications are recorded.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public class ScheduledNotification
    {
        public int Id;
        public long DelayMs;
        public long RepeatMs;
        public string Title;
        public string Message;
    }

    // Recorded: the notifications scheduled and not cancelled, and how often shown ones were cleared.
    public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
    public static int ClearCount;

    public static int SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true,
        bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default") =>
        Schedule(id, delayMs, 0, title, message);

    public static int SendRepeatingNotification(int id, long delayMs, long timeoutMs, string title, string message, Color32 bgColor,
        bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default") =>
        Schedule(id, delayMs, timeoutMs, title, message);

    public static void CancelNotification(int id) => Scheduled.RemoveAll(n => n.Id == id);

    // Clears notifications already shown; scheduled ones stay.
    public static void ClearNotifications() => ClearCount++;

    static int Schedule(int id, long delayMs, long repeatMs, string title, string message)
    {
        CancelNotification(id);
        Scheduled.Add(new ScheduledNotification { Id = id, DelayMs = delayMs, RepeatMs = repeatMs, Title = title, Message = message });
        return id;
    }
}
