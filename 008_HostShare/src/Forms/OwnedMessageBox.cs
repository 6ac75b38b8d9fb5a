using System;
using System.Windows;

namespace HostShare.Forms
{
    /// <summary>
    /// Message boxes owned by a window; the question form names its buttons and hands the answer
    /// to a callback.
    /// </summary>
    public static class OwnedMessageBox
    {
        public static MessageBoxResult Show(Window owner, string text)
        {
            return owner == null ? MessageBox.Show(text) : MessageBox.Show(owner, text);
        }

        /// <summary>
        /// Asks with an OK (okText) and, when cancelText is given, a Cancel button; middleText names
        /// a third answer and is not shown by this box. The answer goes to onAnswer; with modal
        /// false the box is shown once the caller has returned.
        /// </summary>
        public static void Show(Window owner, string text, string caption, string okText, string middleText, string cancelText,
            Action<MessageBoxResult> onAnswer, bool modal)
        {
            var buttons = string.IsNullOrEmpty(cancelText) ? MessageBoxButton.OK : MessageBoxButton.OKCancel;
            Action ask = () => onAnswer?.Invoke(owner == null
                ? MessageBox.Show(text, caption, buttons, MessageBoxImage.Question)
                : MessageBox.Show(owner, text, caption, buttons, MessageBoxImage.Question));
            if (modal) ask();
            else Application.Current.Dispatcher.BeginInvoke(ask);
        }
    }
}
