// Stand-in for Unity's Android notification package, a device: what is sent stays pending until
// cancelled or delivered.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    /// <summary>
    /// This stub has only High, while Unity's Importance also has None, Low and Default.
    /// </summary>
    public enum Importance
    {
        High
    }

    public class AndroidNotificationChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Importance Importance { get; set; }
        public string Description { get; set; }
    }

    public class AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
        public string SmallIcon { get; set; }
        public TimeSpan? RepeatInterval { get; set; }
    }

    public delegate void NotificationReceivedCallback(int id, AndroidNotification notification, string channel);

    public static class AndroidNotificationCenter
    {
        private static readonly HashSet<string> Channels = new HashSet<string>();
        private static readonly Dictionary<int, (AndroidNotification Notification, string Channel)> PendingNotifications = new();
        private static int _lastId;

        public static event NotificationReceivedCallback OnNotificationReceived;

        /// <summary>
        /// Stand-in only: what the device holds, by id.
        /// </summary>
        public static IReadOnlyDictionary<int, (AndroidNotification Notification, string Channel)> Pending =>
            PendingNotifications;

        /// <summary>
        /// This stub keeps only the channel's Id, whereas Unity registers the name, importance and
        /// description with the device as well.
        /// </summary>
        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) => Channels.Add(channel.Id);

        public static int SendNotification(AndroidNotification notification, string channel)
        {
            if (!Channels.Contains(channel)) throw new ArgumentException("Channel not registered: " + channel);
            PendingNotifications[++_lastId] = (notification, channel);
            return _lastId;
        }

        public static void CancelAllNotifications() => PendingNotifications.Clear();

        /// <summary>
        /// Stand-in only: the device shows a pending notification and tells the app.
        /// </summary>
        public static void Deliver(int id)
        {
            var pending = PendingNotifications[id];
            PendingNotifications.Remove(id);
            OnNotificationReceived?.Invoke(id, pending.Notification, pending.Channel);
        }
    }
}
