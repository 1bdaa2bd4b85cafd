// Stand-in of Simple Android Notifications (Assets.SimpleAndroidNotifications): nothing is shown; the manager
// keeps the scheduled notifications by id until they are cancelled, and writes what it schedules and cancels to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        private static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();
        private static int lastId;

        /// <summary>Messages of the notifications scheduled and not cancelled, by id.</summary>
        public static IReadOnlyDictionary<int, string> Scheduled => scheduled;

        /// <summary>
        /// The icon is the project's NotificationIcon enum (src/Assets/SimpleAndroidNotifications), which this
        /// assembly can't see, so it is taken as an Enum. Returns a new id on each call.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enum smallIcon)
        {
            int id = ++lastId;
            scheduled[id] = message;
            Debug.Log("NotificationManager: #" + id + " scheduled in " + delay + ": " + message);
            return id;
        }

        public static void Cancel(int id)
        {
            scheduled.Remove(id);
            Debug.Log("NotificationManager: #" + id + " cancelled");
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("NotificationManager: all cancelled");
        }
    }
}
