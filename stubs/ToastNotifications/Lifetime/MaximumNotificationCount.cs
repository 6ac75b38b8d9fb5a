// Stand-in for ToastNotifications (ToastNotifications.Lifetime.MaximumNotificationCount): how many
// notifications may be shown at once.
namespace ToastNotifications.Lifetime
{
    public class MaximumNotificationCount
    {
        private MaximumNotificationCount(int count)
        {
            Count = count;
        }

        internal int Count { get; }

        public static MaximumNotificationCount FromCount(int count)
        {
            return new MaximumNotificationCount(count);
        }
    }
}
