namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Supported default notification icons
    /// </summary>
    public enum NotificationIcon
    {
        /// <summary>
        /// Values count from 0 in this order, so reordering changes their ints.
        /// </summary>
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
