// Stand-in for the device's local notifications (Android, through the SimpleAndroidNotifications plugin): keeps the scheduled ones and the one the player opened the app with.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// A notification waits under its id until it is cancelled. Opening one (the player's tap,
    /// which the host or a test plays) removes it and leaves its data for the app to take once.
    /// </summary>
    public static class NotificationManager
    {
        private static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();
        private static string opened;

        static NotificationManager()
        {
            EngineHost.Resetting += () =>
            {
                scheduled.Clear();
                opened = null;
            };
        }

        /// <summary>
        /// Schedules a notification under id, replacing one already there; data comes back when
        /// the player opens the app through it.
        /// </summary>
        public static void Send(int id, TimeSpan delay, string title, string message, string data)
        {
            scheduled[id] = data;
            Debug.Log("Notification " + id + " scheduled in " + delay + ": " + title + " - " + message);
        }

        public static void Cancel(int id)
        {
            scheduled.Remove(id);
        }

        /// <summary>
        /// The data of the notification the app was opened through, given once; null when there
        /// is none.
        /// </summary>
        public static string TakeOpened()
        {
            string data = opened;
            opened = null;
            return data;
        }

        /// <summary>
        /// Host/tests only: the player taps the scheduled notification with this id (without
        /// waiting for its time). False when none is scheduled under it.
        /// </summary>
        public static bool Open(int id)
        {
            string data;
            if (!scheduled.TryGetValue(id, out data))
            {
                return false;
            }
            scheduled.Remove(id);
            opened = data;
            return true;
        }
    }
}
