using System.Windows;

namespace GISView.MapTools
{
    /// <summary>
    /// A message box shown once the screen's thread is free, so the caller goes on.
    /// </summary>
    public static class SMessageBox
    {
        public static void ShowAsync(string text, string caption, MessageBoxButton button, MessageBoxImage image) =>
            Application.Current?.Dispatcher.BeginInvoke((System.Action)(() => MessageBox.Show(text, caption, button, image)));
    }
}
