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
        // 7200 seconds is two hours. The values are only held in fields here.
        seconds = 7200f;
        text = "come hurry your customers is wating";
    }

    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {
    }
}
