/*
 * Schedules Android local notifications and keeps their ids in ten PlayerPrefs slots, each holding
 * a pair of kind and id keys with -1 marking a free slot. ScheduleNotification sends a
 * notification, shifts night-time delivery into the morning, and records the returned id in the
 * first free slot, so that CancelAllNotificationsKind can later cancel every id of one kind. A
 * single instance persists across scenes. Each time the app resumes it cancels everything, and on
 * pause or quit it asks the chest manager to schedule the chest notifications again.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    public enum NotificationKind
    {
        ChestRewardUnlocked,
        ChestRewardNotActivated,
        DailyChestIsReady,
        AllSlotsEmpty,
        DailyMissionsReady,
    }

    private static bool created;

    private const string ANDROID_NOTIFICATION_KIND_STRING = "AndroidLocalNotificationKind";
    private const string ANDROID_NOTIFICATION_ID_STRING = "AndroidLocalNotificationID";

    /// <summary>
    /// Only this many scheduled notifications are tracked; when every slot is full, a new id is
    /// sent but not recorded.
    /// </summary>
    private const int ANDROID_NUMBER_OF_NOTIFICATION_SLOTS = 10;
    private const int AVAILABLE_SLOT = -1;

    void Start()
    {
        if (!created)
        {
            created = true;
            this.gameObject.name = "LocalNotificationManager";
            DontDestroyOnLoad(this.gameObject);
            InitializeForAndroid();
            // Clearing on start drops notifications left over from an earlier session along with
            // their slot records.
            CancelAllNotifications();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void InitializeForAndroid()
    {
        for (int i = 0; i < ANDROID_NUMBER_OF_NOTIFICATION_SLOTS; i++)
        {
            // Only missing keys are set, so slots saved by an earlier run keep their contents.
            if (!PlayerPrefs.HasKey(ANDROID_NOTIFICATION_KIND_STRING + i))
            {
                PlayerPrefs.SetInt(ANDROID_NOTIFICATION_KIND_STRING + i, AVAILABLE_SLOT);
                PlayerPrefs.SetInt(ANDROID_NOTIFICATION_ID_STRING + i, AVAILABLE_SLOT);
            }
        }
    }

    private static void SaveToSlotForAndroid(int id, NotificationKind notificationKind)
    {
        for (int i = 0; i < ANDROID_NUMBER_OF_NOTIFICATION_SLOTS; i++)
        {
            int number = PlayerPrefs.GetInt(ANDROID_NOTIFICATION_ID_STRING + i);

            // A free slot is found by its id key alone; the first one found is used, and the loop
            // stops there.
            if (number == AVAILABLE_SLOT)
            {
                PlayerPrefs.SetInt(ANDROID_NOTIFICATION_KIND_STRING + i, (int)notificationKind);
                PlayerPrefs.SetInt(ANDROID_NOTIFICATION_ID_STRING + i, id);
                break;
            }
        }
    }

    private static void ClearSlotsForAndroid(NotificationKind notificationKind)
    {
        for (int i = 0; i < ANDROID_NUMBER_OF_NOTIFICATION_SLOTS; i++)
        {
            int number = PlayerPrefs.GetInt(ANDROID_NOTIFICATION_KIND_STRING + i);

            // Every slot of the given kind is freed and its notification cancelled, not only the
            // first match.
            if (number == (int)notificationKind)
            {
                int id = PlayerPrefs.GetInt(ANDROID_NOTIFICATION_ID_STRING + i);

                PlayerPrefs.SetInt(ANDROID_NOTIFICATION_KIND_STRING + i, AVAILABLE_SLOT);
                PlayerPrefs.SetInt(ANDROID_NOTIFICATION_ID_STRING + i, AVAILABLE_SLOT);

                NotificationManager.Cancel(id);
            }
        }
    }

    private static void ClearAllSlotsForAndroid()
    {
        for (int i = 0; i < ANDROID_NUMBER_OF_NOTIFICATION_SLOTS; i++)
        {
            PlayerPrefs.SetInt(ANDROID_NOTIFICATION_KIND_STRING + i, AVAILABLE_SLOT);
            PlayerPrefs.SetInt(ANDROID_NOTIFICATION_ID_STRING + i, AVAILABLE_SLOT);
        }

        NotificationManager.CancelAll();
    }

    public static void ScheduleNotification(NotificationKind notificationKind, string message, int delayTimeSeconds, int id = 0)
    {
        // A zero or negative delay schedules nothing.
        if (delayTimeSeconds > 0)
        {
            delayTimeSeconds += PostponeToDayTime(delayTimeSeconds);
            TimeSpan timeSpan = TimeSpan.FromSeconds(delayTimeSeconds);

            // The title is empty and the message is the body; the plugin's returned id is what
            // gets stored for later cancelling.
            int androidNotificationId = NotificationManager.SendWithAppIcon(timeSpan, string.Empty, message, Color.white, NotificationIcon.Bell);
            SaveToSlotForAndroid(androidNotificationId, notificationKind);
        }
    }

    public static void CancelAllNotificationsKind(NotificationKind notificationKind)
    {
        ClearSlotsForAndroid(notificationKind);
    }

    public static void CancelAllNotifications()
    {
        ClearAllSlotsForAndroid();
    }

    private static Dictionary<string, string> CreateUserInfo(NotificationKind notificationKind, int id)
    {
        Dictionary<string, string> userInfos = new Dictionary<string, string>() { { "kind", notificationKind.ToString() }, { "id", id.ToString() } };
        return userInfos;
    }

    /// <summary>
    /// Receives a string of the form kind=X&amp;id=Y and passes the kind value on as a
    /// LOGIN_NOTIFICATION data event; a null or empty string does nothing.
    /// </summary>
    public void OnLocalNotification(string userInfoString)
    {
        Dictionary<string, string> userInfos = ParseUserInfoString(userInfoString);

        if (userInfos != null)
        {
            DataEventManager.Instance.SetDataEvent(DataEventType.LOGIN_NOTIFICATION, new DataEventArgs() { StringValue = userInfos["kind"] });
        }
    }

    private Dictionary<string, string> ParseUserInfoString(string userInfoString)
    {
        if (!string.IsNullOrEmpty(userInfoString))
        {
            string[] encodings = userInfoString.Split('&');
            Dictionary<string, string> userInfos = new Dictionary<string, string>() { };

            foreach (string encoding in encodings)
            {
                string[] encodingInfos = encoding.Split('=');

                // A part without exactly one '=' is skipped; a repeated key makes Dictionary.Add
                // throw.
                if (encodingInfos.Length == 2)
                {
                    userInfos.Add(encodingInfos[0], encodingInfos[1]);
                }
            }

            return userInfos;
        }

        return null;
    }

    void OnApplicationPause(bool paused)
    {
        // Resuming cancels everything pending, while pausing has the chest manager schedule again
        // for the time the app is away.
        if (!paused)
        {
            CancelAllNotifications();
        }
        else
        {
            ChestManager.Instance.HandleChestNotifications();
        }
    }

    void OnApplicationQuit()
    {
        ChestManager.Instance.HandleChestNotifications();
    }

    /// <summary>
    /// Returns extra seconds that move a delivery falling before 09:00 to a random hour from 9 to
    /// 11, since Random.Range excludes the upper bound for ints. Only whole hours are added, so the
    /// minutes stay the same: a delivery due at 03:40 with a pick of 10 gets (10-3)*3600 = 25200
    /// seconds and arrives at 10:40.
    /// </summary>
    private static int PostponeToDayTime(int remainingSeconds)
    {
        DateTime dateTimeGone = DateTime.Now.AddSeconds(remainingSeconds);
        int hours = dateTimeGone.Hour;

        if (hours < 9)
        {
            hours = UnityEngine.Random.Range(9, 12);
            int seconds = (hours - dateTimeGone.Hour) * 60 * 60;
            return seconds;
        }

        return 0;
    }
}
