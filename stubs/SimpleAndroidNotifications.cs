// Stand-in for the device's local notifications (Assets.SimpleAndroidNotifications): nothing is
// scheduled on a device; SendCustom logs the reminder's delay and text.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Star }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
    }

    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams notification) =>
            Debug.Log("Notification in " + notification.Delay.TotalSeconds + " s: " + notification.Message);
    }
}
