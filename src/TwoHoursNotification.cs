using System;
using UnityEngine;

/// <summary>
/// Two hours Passed Local Notification
/// </summary>
public class TwoHoursNotification : MonoBehaviour
{
    float seconds;
    string text;
    // Use this for initialization
    void Start()
    {
        // 7200 seconds is two hours.
        seconds = 7200f;
        text = "come hurry your customers is wating";
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), "Cooking Master - Chef Games", text, new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
    }

    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {
    }
}
