// Stand-in for the Simple Android Notifications asset (namespaces Assets.SimpleAndroidNotifications,
// .Data, .Enums, .Helpers): the device's notification service is not here, so NotificationManager
// keeps what is scheduled (NotificationManager.Scheduled, by id) and what is cancelled
// (NotificationManager.Cancelled); nothing is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications.Data;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications.Enums
{
    public enum NotificationIcon { Bell }
    public enum NotificationExecuteMode { Inexact, Exact }
    public enum NotificationImportance { Default, High, Max }
}

namespace Assets.SimpleAndroidNotifications.Data
{
    using Assets.SimpleAndroidNotifications.Enums;

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Multiline;
        public bool Sound;
        public bool Vibrate;
        public int[] Vibration;
        public bool Light;
        public int LightOnMs;
        public int LightOffMs;
        public Color LightColor;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        public NotificationExecuteMode ExecuteMode;
        public NotificationImportance Importance;
        public string CallbackData;
    }
}

namespace Assets.SimpleAndroidNotifications.Helpers
{
    public static class NotificationIdHandler
    {
        static int last;
        /// <summary>A new id, never one that is scheduled.</summary>
        public static int GetNotificationId()
        {
            do last++; while (NotificationManager.Scheduled.ContainsKey(last));
            return last;
        }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        /// <summary>The notifications waiting to be shown, by id.</summary>
        public static readonly Dictionary<int, NotificationParams> Scheduled = new Dictionary<int, NotificationParams>();
        /// <summary>The ids of the scheduled notifications that were cancelled, oldest first.</summary>
        public static readonly List<int> Cancelled = new List<int>();
        /// <summary>How many times CancelAll was called.</summary>
        public static int CancelAllCount { get; private set; }

        public static int SendCustom(NotificationParams notificationParams)
        {
            Scheduled[notificationParams.Id] = notificationParams;
            UnityEngine.Debug.Log("notification scheduled " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title + " / " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void Cancel(int id)
        {
            if (Scheduled.Remove(id)) { Cancelled.Add(id); UnityEngine.Debug.Log("notification cancelled " + id); }
        }

        public static void CancelAll()
        {
            CancelAllCount++;
            foreach (var id in Scheduled.Keys.ToList()) Cancel(id);
        }
    }
}
