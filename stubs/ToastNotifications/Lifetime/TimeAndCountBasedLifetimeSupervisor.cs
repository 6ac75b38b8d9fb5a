// Stand-in for ToastNotifications (ToastNotifications.Lifetime.TimeAndCountBasedLifetimeSupervisor):
// how long a notification stays and how many stay at once; the Notifier closes them accordingly.
using System;

namespace ToastNotifications.Lifetime
{
    public class TimeAndCountBasedLifetimeSupervisor
    {
        public TimeAndCountBasedLifetimeSupervisor(TimeSpan notificationLifetime,
            MaximumNotificationCount maximumNotificationCount)
        {
            NotificationLifetime = notificationLifetime;
            MaximumNotificationCount = maximumNotificationCount;
        }

        internal TimeSpan NotificationLifetime { get; }

        internal MaximumNotificationCount MaximumNotificationCount { get; }
    }
}
