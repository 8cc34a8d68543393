// Stands in for the Simple Android Notifications plug-in: notifications are kept in Scheduled under their id instead of being posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        static readonly System.Random ids = new System.Random();
        /// <summary>Notifications waiting to be shown, by id.</summary>
        public static readonly Dictionary<int, NotificationParams> Scheduled = new Dictionary<int, NotificationParams>();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = 0)
        {
            return SendCustom(new NotificationParams { Delay = delay, Title = title, Message = message, Ticker = message, SmallIcon = smallIcon, SmallIconColor = smallIconColor, LargeIcon = "app_icon" });
        }

        public static int SendCustom(NotificationParams notificationParams)
        {
            int id;
            do id = ids.Next(1, int.MaxValue); while (Scheduled.ContainsKey(id));
            notificationParams.Id = id;
            Scheduled[id] = notificationParams;
            Debug.Log("Notification " + id + " in " + notificationParams.Delay + ": " + notificationParams.Title + " - " + notificationParams.Message);
            return id;
        }

        public static void Cancel(int id) { Scheduled.Remove(id); }
    }
}
