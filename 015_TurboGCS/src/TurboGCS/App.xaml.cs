/*
 * Lets only one copy of the app run, using a named system mutex, and exits at once if another copy
 * holds it. Otherwise it installs handlers for unhandled exceptions and loads the cloud URL and
 * the stored token before it runs authorization. If authorization fails, a WinAuth dialog gets one
 * more chance, and a second failure shuts the app down. Only after authorization succeeds does it
 * initialize UAVAdmin, load the Chinese language definition and point StartupUri at MainWindow.
 * OnExit releases the mutex claimed at startup.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using HostShare.Cloud.Common;
using HostShare.GUI;
using HostShare.Service;
using HostShare.UAV;

namespace TurboGCS
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Kept in a static field for the whole process lifetime so ownership of the named mutex
        /// lasts until OnExit releases it.
        /// </summary>
        private static Mutex _mMutex;

        private static bool IsFirstInstance()
        {
            _mMutex = new Mutex(false, "TurbGCS");
            // With a zero timeout, WaitOne returns immediately: true when this process gains
            // ownership, false when another process already owns the mutex.
            return _mMutex.WaitOne(TimeSpan.Zero, false);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            if (!IsFirstInstance())
            {
                InfoBox.Warn("程序已经运行!", "智能监控");
                // Environment.Exit ends the process straight away, so the return after it only
                // satisfies the compiler's control flow.
                Environment.Exit(0);
                return;
            }

            LogHelper.WriteLog(LogHelper.LogType.Info, "启动智能监控", null);

            // The UI thread's handler is attached in App.xaml.

            #region Catch worker thread ununprocess exception

            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            #endregion

            WebMethod.Url = GeneralMethod.GetCloudUrl();
            GeneralMethod.ReadToken();
            var result = Authorize.Verify(false);
            if (!result)
            {
                // WinAuth is the only window: closing it must not end the app before the main
                // window opens.
                ShutdownMode = ShutdownMode.OnExplicitShutdown;
                var winAuth = new WinAuth();
                var isConfirmed = winAuth.ShowDialog();
                // ShowDialog returns bool?, and only an explicit true leads to a second
                // verification. Null or false leaves result false, so the check below shuts the
                // app down.
                if (isConfirmed != null && (bool) isConfirmed)
                    result = Authorize.Verify(false);
                ShutdownMode = ShutdownMode.OnLastWindowClose;
            }

            if (!result)
            {
                Shutdown();
                return;
            }
            UAVAdmin.Init();
            Component.Share.Language.LanguageService.LoadXmlDefinition(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages\\Language.xml"));
            Component.Share.Language.LanguageService.SelectLanguage("Chinese");
            // StartupUri is assigned only on the success path, so MainWindow is never created when
            // authorization fails.
            Current.StartupUri = new Uri("MainWindow.xaml", System.UriKind.Relative);
            base.OnStartup(e);
        }

        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Raised on the finalizer thread; the box is a WPF window, so it opens on the UI thread.
            Dispatcher.BeginInvoke(new Action(() => InfoBox.Error(string.Format("捕获线程内未处理异常：{0}", e.Exception), "智能监控")));
            // Marks the task exception as observed so the runtime does not treat it as unhandled
            // any further.
            e.SetObserved();
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var sb = new StringBuilder();

            // IsTerminating is true when the runtime will end the process after this handler
            // returns, so the message warns about that.
            if (e.IsTerminating)
            {
                sb.Append("程序错误，将终止！\n");
                LogHelper.WriteLog(LogHelper.LogType.Error, "系统错误，将终止！", null);
            }
            sb.Append("捕获未处理异常：");
            // ExceptionObject is not always an Exception, so the else branch falls back to its
            // ToString text.
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                sb.Append(ex.Message);
                LogHelper.WriteLog(LogHelper.LogType.Error, "系统异常", ex);
            }
            else
            {
                sb.Append(e.ExceptionObject);
                LogHelper.WriteLog(LogHelper.LogType.Error, e.ExceptionObject.ToString(), null);
            }

            MessageBox.Show(sb.ToString());
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Handled is set before the box is shown, so the dispatcher keeps running even if
                // showing the message throws and the catch branch runs.
                e.Handled = true;
                InfoBox.Error(string.Format("程序异常:{0}", e.Exception), "智能监控");
            }
            catch (Exception ex)
            {
                InfoBox.Error(string.Format("程序异常:{0}", ex), "智能监控");
            }
        }

        private void OnExit(object sender, ExitEventArgs e)
        {
            _mMutex.ReleaseMutex();
            _mMutex.Close();
        }
    }
}
