using UnityEngine;


public class LocalPushes: MonoBehaviour {

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            ScheduleNotification();
        }
        else
        {
            // Returning to the app clears pending reminders, so one only fires after three full
            // days away.
            ELANManager.CancelAllNotifications();
        }
    }

    /// <summary>
    /// The reset inside ScheduleNotification prevents a duplicate when a pause already scheduled
    /// one.
    /// </summary>
    void OnApplicationQuit()
	{
		ScheduleNotification();
	}

	// Schedule a notification.
	// As soon as the application is paused (minimized) it will schedule a new local notification.
	void ScheduleNotification()
	{
		// Reset: cancel present and scheduled notifications. Just to be sure about multiple invocation for the same app session.
		ELANManager.CancelAllNotifications();	
		
		string captionText = Localization.Get( "PushCaption1");
		string alertText = Localization.Get( "PushText1");
		// 3 days = 3 * 24 * 60 * 60 = 259200 seconds.
		long inSeconds =  3* 24 * 60 * 60;
		
		ELANManager.SendNotification(captionText, alertText, inSeconds, true, false);
	}
}
