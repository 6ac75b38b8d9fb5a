using System.ComponentModel;
using System.Windows;

namespace HostShare.UAV
{
    /// <summary>
    /// Handling shared by the tool windows.
    /// </summary>
    public static class MetroWindowHandle
    {
        /// <summary>
        /// Closes the window unless e asks to cancel; a null e closes it.
        /// </summary>
        public static void OnClosing(Window win, CancelEventArgs e)
        {
            if (e == null || !e.Cancel)
                win.Close();
        }
    }
}
