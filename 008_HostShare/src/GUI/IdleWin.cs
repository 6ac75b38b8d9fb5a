using System.Windows;
using System.Windows.Controls;

namespace HostShare.GUI
{
    /// <summary>
    /// A small window telling that a long job is running: the caller shows it before the job and
    /// closes it after.
    /// </summary>
    public class IdleWin : Window
    {
        public IdleWin(string text)
        {
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Topmost = true;
            Content = new TextBlock { Text = text, Margin = new Thickness(24) };
        }
    }
}
