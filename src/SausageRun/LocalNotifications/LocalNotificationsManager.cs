using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace SausageRun.LocalNotifications
{
    /// <summary>
    /// Holds the game's local notification defines, schedules them with the device and keeps their
    /// state in PlayerPrefs. When the player opens the app through one, its callback waits for
    /// GetPendingCallback and ReportNotifCallback tells the listeners.
    /// </summary>
    public class LocalNotificationsManager : MonoBehaviour
    {
        public static LocalNotificationsManager instance;

        public static event Action<string, string> ReportNotifCallback;

        public List<LocalNotificationDefine> defines = new List<LocalNotificationDefine>();

        /// <summary>
        /// Reminders the player opened the app through; GameStatistics reads it.
        /// </summary>
        private const string OpenedCountKey = "localNotificationCount";

        // Static, as the app was opened through the notification: a restart that rebuilds the scene still reads it.
        private static string _pendingCallback = string.Empty;
        private bool _registered;

        private void Awake()
        {
            instance = this;
        }

        public LocalNotificationDefine GetLocalNotificationDefine(string id)
        {
            return defines.Find(define => define.nameID == id);
        }

        /// <summary>
        /// From now on the app takes the notification it was opened through, at once and on every
        /// return from the background.
        /// </summary>
        public void RegisterLocalNotifications()
        {
            _registered = true;
            TakeOpenedNotification();
        }

        private void OnApplicationPause(bool paused)
        {
            if (!paused && _registered)
            {
                TakeOpenedNotification();
            }
        }

        private void TakeOpenedNotification()
        {
            LocalNotificationDefine define = GetLocalNotificationDefine(NotificationManager.TakeOpened());
            if (define == null)
            {
                return;
            }
            define.SetInteracted();
            PlayerPrefs.SetInt(OpenedCountKey, PlayerPrefs.GetInt(OpenedCountKey, 0) + 1);
            if (define.logIntoDDNA)
            {
                LogDNA.LocalNotificationOpened(define.GetMessage(), (int)define.delay);
            }
            _pendingCallback = define.callback;
            if (ReportNotifCallback != null)
            {
                ReportNotifCallback(define.title, define.callback);
            }
        }

        /// <summary>
        /// Schedules the notification delay hours from now, in the current language.
        /// </summary>
        public void PrepareLocalNotification(LocalNotificationDefine define)
        {
            string message = define.GetMessage();
            NotificationManager.Send(define.notifID, TimeSpan.FromHours(define.delay), define.title, message, define.nameID);
            define.SetScheduled();
            define.SetShowtime(DateTime.Now.AddHours(define.delay).ToBinary().ToString());
            if (define.logIntoDDNA)
            {
                LogDNA.LocalNotificationScheduled(message, (int)define.delay);
            }
        }

        public void CancelSpecificNotification(LocalNotificationDefine define)
        {
            NotificationManager.Cancel(define.notifID);
            PlayerPrefs.DeleteKey(define.scheduledKey);
        }

        public void CancelNotifications()
        {
            foreach (LocalNotificationDefine define in defines)
            {
                CancelSpecificNotification(define);
            }
        }

        /// <summary>
        /// The callback of the notification that opened the app, given once.
        /// </summary>
        public string GetPendingCallback()
        {
            string callback = _pendingCallback;
            _pendingCallback = string.Empty;
            return callback;
        }
    }
}
