// Stand-in of Unity's mobile notifications package (Unity.Notifications.Android): there is no phone here,
// so each notification that it is given is printed on the screen with its fire time.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public enum Importance { High }

    public enum NotificationStyle { BigTextStyle }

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
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
        public NotificationStyle Style { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        static readonly Dictionary<string, AndroidNotificationChannel> channels = new Dictionary<string, AndroidNotificationChannel>();

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) => channels[channel.Id] = channel;

        public static void SendNotification(AndroidNotification notification, string channelId)
        {
            // Prints the notification at once instead of showing it at FireTime, as the Android
            // package does.
            Console.WriteLine("Notification [" + channels[channelId].Name + "] " + notification.FireTime.ToString("g") + ": "
                + notification.Title + ". " + notification.Text.Replace("\n", " "));
        }
    }
}
