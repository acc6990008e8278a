using System;
using UnityEngine;


/// <summary>
/// Refilling Life Local Notification
/// </summary>
public class LifeNotification : MonoBehaviour
{
    float seconds;
    string text;
    // Use this for initialization
    void Start()
    {
        // 2700 seconds is 45 minutes.
        seconds = 2700f;
        text = "Your life is refiled Now Come Back and serve customers";
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), "Cooking Master - Chef Games", text, new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
    }
    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {

    }
}
