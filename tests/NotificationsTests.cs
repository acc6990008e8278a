/*
 * Checks that each notification component, added to an object and run for one frame, schedules
 * exactly one notification with the shared title and its own delay and message. The constructor
 * clears NotificationManager.Scheduled, so Assert.Single sees only what the test's component adds.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>The notification classes schedule theirs when they start.</summary>
public class NotificationsTests : GameTest
{
    /// <summary>
    /// MyLocalNotifications must pick its message from these six.
    /// </summary>
    static readonly string[] Messages =
    {
        "Come back and serve the customer fast",
        "Hurgery kids is waiting for you come and feed them",
        "Come quickly Customers is shouting and getting angry",
        "Surprise the celebrities is in your kitchen come fast and serve",
        "Customers comes in bundles we need your help please come",
        "Its a bouse level come quick and make money 3x",
    };

    /// <summary>
    /// Clearing the shared list before each test keeps one test's notifications out of the next
    /// test's count.
    /// </summary>
    public NotificationsTests() { NotificationManager.Scheduled.Clear(); }

    [Fact]
    public void MyLocalNotificationsSchedulesOneOfItsMessages24HoursAhead()
    {
        new GameObject("Notifications").AddComponent<MyLocalNotifications>();
        Host.Step();

        NotificationManager.Notification sent = Assert.Single(NotificationManager.Scheduled);
        Assert.Equal(TimeSpan.FromHours(24), sent.Delay);
        Assert.Equal("Cooking Master - Chef Games", sent.Title);
        Assert.Contains(sent.Message, Messages);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(typeof(LifeNotification), 45 * 60, "Your life is refiled Now Come Back and serve customers")]
    [InlineData(typeof(DailyRewardLocalNotification), 24 * 3600, "Come Collect your daily reward to helps your kitchen upgrade")]
    [InlineData(typeof(TwoHoursNotification), 2 * 3600, "come hurry your customers is wating")]
    public void TheOtherClassesScheduleTheirDelayAndText(Type notification, int seconds, string text)
    {
        // AddComponent with a Type lets one theory cover each class.
        new GameObject("Notification").AddComponent(notification);
        Host.Step();

        NotificationManager.Notification sent = Assert.Single(NotificationManager.Scheduled);
        Assert.Equal(TimeSpan.FromSeconds(seconds), sent.Delay);
        Assert.Equal("Cooking Master - Chef Games", sent.Title);
        Assert.Equal(text, sent.Message);
        Assert.Empty(Host.Exceptions);
    }
}
