/*
 * Makes sure only one copy of the launcher runs, using a named mutex, then prepares shared
 * services and the version string before the main window is used. IsFirstInstance stores the mutex
 * in _mMutex, and App_OnExit releases it at shutdown. Between those, startup loads the language
 * definitions and picks Chinese, sets the cloud address, reads the token, fills LocalVersion from
 * Update.xml and may show a power-plan warning. The unhandled-exception handler is attached last.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml;
using Component.Share;
using Component.Share.Language;
using HostShare.Cloud.Common;
using HostShare.GUI;
using HostShare.Service;

namespace Launcher
{
    /// <summary>
    ///     App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Update.xml sits beside the executable; GetLocalVersion reads its CurVersion element.
        /// </summary>
        public static string CfgUpdate = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update.xml");

        /// <summary>
        /// Stays the empty string if Update.xml is missing, has no CurVersion child, or fails to
        /// load.
        /// </summary>
        public static string LocalVersion = "";
        private static Mutex _mMutex;

        private static bool IsFirstInstance()
        {
            _mMutex = new Mutex(false, "Launcher");

            // A zero timeout makes WaitOne return at once: true if this process now owns the
            // mutex, false if another running copy holds it.
            return _mMutex.WaitOne(TimeSpan.Zero, false); // 获取互斥体
        }

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            if (!IsFirstInstance())
            {
                InfoBox.Warn("程序已经运行!", "iFLY智能航测助手"); //程序已经运行
                Environment.Exit(0);
                return;
            }

            LanguageService.LoadXmlDefinition(AppDomain.CurrentDomain.BaseDirectory + "\\Languages\\Language.xml");
            LanguageService.SelectLanguage("Chinese");
            WebMethod.Url = GeneralMethod.GetCloudUrl();
            GeneralMethod.ReadToken();
            GetLocalVersion();

            PluginService.HasLauncher = true;

            try
            {
                // The scheme name is compared with a localized string, so this must run after
                // SelectLanguage; any failure here is swallowed so startup still finishes.
                if (WinAPI.GetPowerSchemeName() == TR.Str("Launcher.EnergySaving"))
                {
                    InfoBox.Warn(TR.Str("Launcher.PerformWarn"), null); //性能提示
                }
            }
            catch (Exception)
            {
                // ignored
            }

            //建立异常处理事件
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }

        private static void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show($@"程序异常:{e.Exception}", "iFLY智能航测助手", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            LogHelper.WriteLog(LogHelper.LogType.ERROR, "系统错误", e.Exception);
            // Handled is set before the forced exit, so WPF's default crash path is skipped once
            // the error has been shown and logged.
            e.Handled = true;
            Environment.Exit(0);
        }

        private static void GetLocalVersion()
        {
            try
            {
                if (!File.Exists(CfgUpdate))
                {
                    return;
                }

                var curVersionDoc = new XmlDocument();
                curVersionDoc.Load(CfgUpdate);
                // SelectSingleNode with a bare name only matches a direct child of the root
                // element.
                var node = curVersionDoc.DocumentElement?.SelectSingleNode("CurVersion");
                if (node != null) LocalVersion = node.InnerText;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            LogHelper.WriteLog(LogHelper.LogType.INFO, "关闭系统");

            // Mutex ownership is per thread; Exit runs on the same UI thread that acquired it in
            // App_OnStartup.
            _mMutex.ReleaseMutex(); //释放互斥体
            _mMutex.Close();
        }
    }
}
