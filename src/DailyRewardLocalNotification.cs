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

        // 86400 seconds is 24 hours. The values are only held in fields here.
        seconds = 86400f;
        text = "Come Collect your daily reward to helps your kitchen upgrade";
    }

    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {

    }
}
