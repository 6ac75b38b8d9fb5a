// Stand-in for MahApps.Metro (MahApps.Metro.Controls.Dialogs.DialogManager): a message dialog is a
// WPF message box owned by the window, shown on the window's thread.
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogManager
    {
        /// <summary>The task completes when the box is closed.</summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message)
        {
            return window.Dispatcher.InvokeAsync(() =>
            {
                MessageBox.Show(window, message, title);
                return MessageDialogResult.Affirmative;
            }).Task;
        }
    }
}
