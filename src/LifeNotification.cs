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
        // 2700 seconds is 45 minutes. The values are only held in fields here.
        seconds = 2700f;
        text = "Your life is refiled Now Come Back and serve customers";
    }
    void ScheduleNotificationForiOSWithMessage(string text, DateTime fireDate)
    {

    }
}
