using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

/// <summary>
/// Every Local Notification
/// </summary>
public class MyLocalNotifications : MonoBehaviour
{
    float seconds;
    string textMessage;
    string gameTitle;
    // Use this for initialization
    void Start()
    {
        seconds = 86400f;
         // The message is picked once per Start.
         textMessage = GetTextForLocalNotification();
        gameTitle = "Cooking Master - Chef Games";
        // Schedules one Android notification 24 hours after each Start, tinted RGB (0, 0.6, 1).
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), gameTitle, textMessage, new Color(0, 0.6f, 1),
    NotificationIcon.Message);
    }
    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {
    }
    string GetTextForLocalNotification()
    {
        string text;
        string v1,v2,v3,v4,v5,v6;
        int v7;
        // The integer Range excludes its maximum, so v7 is 1..6. Each message is equally likely,
        // and the default case is never reached.
        v7 = UnityEngine.Random.Range(1, 7);
        v1 = "Come back and serve the customer fast";
        v2 = "Hurgery kids is waiting for you come and feed them";
        v3 = "Come quickly Customers is shouting and getting angry";
        v4 = "Surprise the celebrities is in your kitchen come fast and serve";
        v5 = "Customers comes in bundles we need your help please come";
        v6 = "Its a bouse level come quick and make money 3x";
        switch (v7)
        {
            case 1:
                text = v1;
                break;
            case 2:
                text = v2;
                break;
            case 3:
                text = v3;
                break;
            case 4:
                text = v4;
                break;
            case 5:
                text = v5;
                break;
            case 6:
                text = v6;
                break;

            default:
                text = v1;
                break;
        }
        return text;
    }
}
