/*
 * Starts the OneSignal push SDK with the app id when the object starts, and shows notifications
 * that arrive while the app is in focus as regular notifications.
 */
using UnityEngine;

public class OneSignalInitializer : MonoBehaviour
{
    const string oneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
    // Use this for initialization
    void Start()
    {
        OneSignal.StartInit(oneSignalAppId).HandleNotificationOpened(HandleNotificationOpened).EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
