// Stand-in for ToastNotifications.Messages (ErrorMessage): error text shown on a Firebrick window.
using System.Windows.Media;
using ToastNotifications.Core;

namespace ToastNotifications.Messages
{
    public class ErrorMessage : NotificationBase
    {
        public ErrorMessage(string message) : base(message, Brushes.Firebrick)
        {
        }
    }
}
