// Stand-in for ToastNotifications (ToastNotifications.Core.NotificationBase): the text of a
// notification and the colour of its window.
using System.Windows.Media;

namespace ToastNotifications.Core
{
    public abstract class NotificationBase
    {
        protected NotificationBase(string message, Brush background)
        {
            Message = message;
            Background = background;
        }

        public string Message { get; }

        public Brush Background { get; }
    }
}
