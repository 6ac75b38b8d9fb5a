/*
 * Starts and shuts down the planner application. App_Startup checks SC.IsSafe, enforces a single
 * running instance through a named mutex, parses the command-line arguments, applies the
 * configured language and measure unit, then shows the start window as a modal dialog. App_Exit
 * writes the user GUID, starts a statistics post without waiting for it, and saves the
 * configuration. Unhandled dispatcher exceptions are passed to CrashHandle.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Application = System.Windows.Application;

namespace Planner
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a static field so the mutex stays referenced for the whole run of the process.
        /// </summary>
        static Mutex _mMutex;

        static bool IsFirstInstance()
        {
            // The mutex is named after the assembly, so every copy of this program competes for
            // the same name; firstInstance is true only for the call that created it.
            _mMutex = new Mutex(true, Assembly.GetExecutingAssembly().GetName().Name, out var firstInstance);

            return firstInstance;
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            DispatcherUnhandledException += OnDispatcherUnhandledException;

            // Runs before the instance check, so a second copy also shows this message and exits
            // if the check fails.
            if (!SC.IsSafe())
            {
                MessageBox.Show("解析许可文件错误!");
                Environment.Exit(0);
            }

            bool isFirstInstance = IsFirstInstance();

            if (!isFirstInstance)
            {
                Environment.Exit(0);
                return;
            }

            StartArgs.Current = StartArgs.Parse(e.Args);

            WndStart ws = cfg.GenSet;

            ws.SlideShow(cfg.StartPic);

            // Only the code "en" switches the UI thread to en-US; any other code leaves the thread
            // cultures as they are.
            if (Equals(cfg.LangCode, "en"))
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfoByIetfLanguageTag("en-US");
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("en-US");

                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            }

            Resource.SetMeasure(cfg.MeasureCode);

            DsFile.InitStrings();

            ws.RemindUser();
            ws.ShowDialog();

            // Set only after the start dialog has returned, so from then on the application closes
            // with its main window.
            App.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }

        void App_Exit(object sender, ExitEventArgs e)
        {
            DsFile.WriteUserGuid();

            // The task is not awaited, and the configuration is saved right after it is started.
            Task.Factory.StartNew(NetAccess.PostRunStatistic);

            cfg.Save();
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // e.Handled stays false, so WPF still treats the exception as unhandled after it is
            // written out.
            CrashHandle.SavaDataToFile(e.Exception);
        }
    }
}
