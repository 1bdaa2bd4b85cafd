namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Bell is 0, so it is the value of an unset NotificationIcon.
    /// </summary>
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
