// Stand-in for ToastNotifications.Messages (SuccessMessage): success text shown on a SeaGreen window.
using System.Windows.Media;
using ToastNotifications.Core;

namespace ToastNotifications.Messages
{
    public class SuccessMessage : NotificationBase
    {
        public SuccessMessage(string message) : base(message, Brushes.SeaGreen)
        {
        }
    }
}
