// Stand-in for ToastNotifications.Messages: the notifier's Show calls, one per kind of message.
namespace ToastNotifications.Messages
{
    public static class NotifierExtensions
    {
        public static void ShowInformation(this Notifier notifier, string message)
        {
            notifier.Notify(() => new InformationMessage(message));
        }

        public static void ShowSuccess(this Notifier notifier, string message)
        {
            notifier.Notify(() => new SuccessMessage(message));
        }

        public static void ShowWarning(this Notifier notifier, string message)
        {
            notifier.Notify(() => new WarningMessage(message));
        }

        public static void ShowError(this Notifier notifier, string message)
        {
            notifier.Notify(() => new ErrorMessage(message));
        }
    }
}
