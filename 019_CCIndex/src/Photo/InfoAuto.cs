using System;
using System.Windows;
using HostShare.GUI;

namespace CCIndex
{
    public delegate void InfoReturn();

    /// <summary>
    /// Errors of the photo work: shown to the user by level (0 error, 1 warning, others
    /// information) on the UI thread, and written to the log.
    /// </summary>
    public static class InfoAuto
    {
        public static void ProcessErrorDisp(string source, int level, string title, string text)
        {
            ProgramLog.Log?.Info($"{source} {title}: {text}");
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (level == 0) InfoBox.Error(text, title);
                else if (level == 1) InfoBox.Warn(text, title);
                else InfoBox.Info(text, title);
            }));
        }

        /// <summary>
        /// Logs an error of a kind, with the method it came from.
        /// </summary>
        public static void ProcessErrorType(string kind, string method, string title, string text)
        {
            ProgramLog.Log?.Info($"{kind} {method} {title}: {text}");
        }
    }
}
