// Stand-in for the ELAN local notifications plug-in: it keeps the notifications scheduled and
// prints what is scheduled or cancelled.
using System;
using System.Collections.Generic;

public static class ELANManager
{
    public class Notification
    {
        public string title;
        public string message;
        public DateTime fireTime;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();

    public static void SendNotification(string title, string message, long delaySeconds, bool sound, bool vibrate)
    {
        Scheduled.Add(new Notification { title = title, message = message, fireTime = DateTime.Now.AddSeconds(delaySeconds) });
        UnityEngine.Engine.Output.WriteLine("Notifications: \"" + title + "\" scheduled in " + delaySeconds + " s");
    }

    public static void CancelAllNotifications()
    {
        if (Scheduled.Count > 0) UnityEngine.Engine.Output.WriteLine("Notifications: cancelled");
        Scheduled.Clear();
    }
}
