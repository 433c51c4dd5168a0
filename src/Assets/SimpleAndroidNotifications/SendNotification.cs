/*
 * On the first Start ever, schedules eight local Android notifications at fixed delays from now.
 * Each one gets one of two messages at random. A Notify flag in PlayerPrefs stops later launches
 * from scheduling more.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class SendNotification : MonoBehaviour
    {
        /// <summary>
        /// Scratch field, refilled before each notification is built.
        /// </summary>
        string content;
        string content1 = "Evil cars are stronger. Please comeback!";
        string content2 = "You need to comeback. You need to fight evil power.";
        // Start is called before the first frame update
        void Start()
        {
            // Delays are in seconds: 10800 is 3 hours, 86400 is 1 day, 172800 is 2 days, 259200 is
            // 3 days and 604800 is 7 days.
            if (!PlayerPrefs.HasKey("Notify"))
            {
                NotificationInit(10800);
                NotificationInit(86400);
                NotificationInit(172800);
                NotificationInit(259200);
                NotificationInit(604800);
                NotificationInit(1209600); // 14 days
                NotificationInit(1814400); // 21 days
                NotificationInit(2419200); // 28 days
                PlayerPrefs.SetInt("Notify", 1);
            }
            

        }

        void NotificationInit(double delay)
        {
            // The integer Range excludes its upper bound, so choice is 0 or 1 with even odds.
            int choice = UnityEngine.Random.Range(0, 2);
            if (choice == 1)
            {
                content = content1;
            }
            else
            {
                content = content2;
            }
            var notificationParams = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = TimeSpan.FromSeconds(delay),
                Title = "Car Furious",
                Message = content,
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Star,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon",
            };

            NotificationManager.SendCustom(notificationParams);
        }
    }
}
