// Stand-in of the OneSignal Unity SDK (global namespace): no service is reached; init only keeps the handler.
public class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType { get; set; }

    public static UnityBuilder StartInit(string appId) => new UnityBuilder(appId);

    public class UnityBuilder
    {
        public readonly string appId;
        public NotificationOpened notificationOpenedDelegate;

        internal UnityBuilder(string appId) => this.appId = appId;

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            notificationOpenedDelegate = handler;
            return this;
        }

        public void EndInit()
        {
        }
    }
}

public class OSNotificationOpenedResult
{
}
