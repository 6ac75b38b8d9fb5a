// Stand-in for the MetroMessageBox the project calls from MahApps.Metro.Controls: a plain WPF
// message box.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public static class MetroMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }

        /// <summary>The last argument sizes the box in the library; the plain box ignores it.</summary>
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, int size)
        {
            return MessageBox.Show(owner, text, caption, button);
        }
    }
}
