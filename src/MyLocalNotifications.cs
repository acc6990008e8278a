/*
 * Schedules one Android local notification a day (86400 seconds) after the component starts. It
 * uses a fixed title and a message picked at random from six fixed strings.
 */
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
         // The message is chosen afresh in each Start, so every instance that starts draws its own
         // random text.
         textMessage = GetTextForLocalNotification();
        gameTitle = "Cooking Master - Chef Games";
        // The delay is the seconds value converted to a TimeSpan, and the colour is light blue (0,
        // 0.6, 1).
        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), gameTitle, textMessage, new Color(0, 0.6f, 1),
    NotificationIcon.Message);
    }
    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {
    }
    /// <summary>
    /// Builds the six candidate strings on every call and returns the one that matches the random
    /// index; for example, an index of 4 gives the celebrity message.
    /// </summary>
    string GetTextForLocalNotification()
    {
        string text;
        string message1,message2,message3,message4,message5,message6;
        int messageIndex;
        // The integer Range excludes its maximum, so messageIndex is 1..6. Each message is equally
        // likely, and the default case is never reached.
        messageIndex = UnityEngine.Random.Range(1, 7);
        message1 = "Come back and serve the customer fast";
        message2 = "Hurgery kids is waiting for you come and feed them";
        message3 = "Come quickly Customers is shouting and getting angry";
        message4 = "Surprise the celebrities is in your kitchen come fast and serve";
        message5 = "Customers comes in bundles we need your help please come";
        message6 = "Its a bouse level come quick and make money 3x";
        switch (messageIndex)
        {
            case 1:
                text = message1;
                break;
            case 2:
                text = message2;
                break;
            case 3:
                text = message3;
                break;
            case 4:
                text = message4;
                break;
            case 5:
                text = message5;
                break;
            case 6:
                text = message6;
                break;

            default:
                text = message1;
                break;
        }
        return text;
    }
}
