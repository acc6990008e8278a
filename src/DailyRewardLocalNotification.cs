/*
 * When the component starts, it schedules one Android local notification a day ahead, carrying the
 * app icon, a fixed title, the reward message and a light blue accent colour (red 0, green 0.6,
 * blue 1).
 */
using System;
using UnityEngine;


/// <summary>
/// Every Round Local Notification
/// </summary>
public class DailyRewardLocalNotification : MonoBehaviour
{
    float seconds;    
    string text;
    // Use this for initialization
    void Start()
    {

        // 86400 seconds is 24 hours.
        seconds = 86400f;
        text = "Come Collect your daily reward to helps your kitchen upgrade";
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), "Cooking Master - Chef Games", text, new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
    }

    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {

    }
}
