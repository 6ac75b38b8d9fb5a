// Stand-in for ToastNotifications.Messages (InformationMessage): information text shown on a SteelBlue window.
using System.Windows.Media;
using ToastNotifications.Core;

namespace ToastNotifications.Messages
{
    public class InformationMessage : NotificationBase
    {
        public InformationMessage(string message) : base(message, Brushes.SteelBlue)
        {
        }
    }
}
