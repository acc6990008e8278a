// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications.NotificationManager):
// there is no device, so each notification sent is recorded in Scheduled (delay, title, text).
// The icon is the plugin's NotificationIcon enum, compiled with the game's scripts, which this
// assembly cannot name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public sealed class Notification
        {
            public int Id;
            public TimeSpan Delay;
            public string Title;
            public string Message;
        }

        /// <summary>What was scheduled, oldest first; it outlives the app, as on a device.</summary>
        public static readonly List<Notification> Scheduled = new List<Notification>();
        static int nextId;

        /// <summary>Schedules a notification shown after delay; returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enum smallIcon = null)
        {
            var notification = new Notification { Id = ++nextId, Delay = delay, Title = title, Message = message };
            Scheduled.Add(notification);
            return notification.Id;
        }
    }
}
