/*
 * Keeps the updater to a single running instance through a named system mutex, then hands startup
 * to UpdateHelper.CheckUpdate; the mutex is released and closed when the application exits.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Data;
using System.Net;
using System.Text;
using System.Xml;

namespace Updater
{
    /// <summary>
    /// Logica di interazione per App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held in a static field so the mutex stays referenced for the life of the process.
        /// </summary>
        private static Mutex _mMutex;

        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware", SetLastError = true)]
        public static extern bool SetProcessDPIAware();

        private static bool IsFirstInstance()
        {
            _mMutex = new Mutex(false, "Updater");
            // A zero timeout makes the wait return at once: true when this process gains
            // ownership, false when another process already owns it.
            return _mMutex.WaitOne(TimeSpan.Zero, false);
        }

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                if (!IsFirstInstance())
                {
                    InfoBox.Warn("程序已经运行!", "系统更新");
                    Environment.Exit(0);
                    return;
                }

                UpdateHelper.CheckUpdate();
            }
            catch (Exception ex)
            {
                InfoBox.Error(ex.ToString());
            }
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            _mMutex.ReleaseMutex();
            _mMutex.Close();
        }
    }
}
