// Stand-in for ToastNotifications.Messages (WarningMessage): warning text shown on a DarkOrange window.
using System.Windows.Media;
using ToastNotifications.Core;

namespace ToastNotifications.Messages
{
    public class WarningMessage : NotificationBase
    {
        public WarningMessage(string message) : base(message, Brushes.DarkOrange)
        {
        }
    }
}
