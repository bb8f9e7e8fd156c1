/*
 * Contract for a notification service that can send, optionally schedule, receive and clear
 * notifications, and raise NotificationReceived.
 */
using System;

namespace FashionApp
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;

        void Initialize();

        /// <summary>
        /// Leaving notifyTime at its default passes null.
        /// </summary>
        void SendNotification(string title, string message, DateTime? notifyTime = default);

        void ReceiveNotification(string title, string message);

        void DeleteAllNotification();
    }
}
