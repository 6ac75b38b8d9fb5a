/*
 * Shows a blocking message box and returns a finished task, so that callers can await it.
 */
using System.Threading.Tasks;
using System.Windows;

namespace Calibrator
{
    internal static class Messagebox
    {
        public static Task Show(string title, string msg)
        {
            MessageBox.Show(msg, title);
            return Task.CompletedTask;
        }
    }
}
