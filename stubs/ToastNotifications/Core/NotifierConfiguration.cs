// Stand-in for ToastNotifications (ToastNotifications.Core.NotifierConfiguration): where the
// notifier shows its windows, how long they live, and the thread they belong to.
using System.Windows;
using System.Windows.Threading;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace ToastNotifications.Core
{
    public class NotifierConfiguration
    {
        public WindowPositionProvider PositionProvider { get; set; }

        public TimeAndCountBasedLifetimeSupervisor LifetimeSupervisor { get; set; }

        public Dispatcher Dispatcher { get; set; } = Application.Current?.Dispatcher;
    }
}
