using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Component.Share.Language;
using HostShare.GUI;
using HostShare.Service;

namespace Launcher
{
    /// <summary>
    ///     MainWindow.xaml 的交互逻辑：启动智能监控、智能规划、数据处理和系统更新
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            // 更新程序下载完成后启动本程序：等它退出，再替换Update目录中的文件
            UpdateHelper.WaitAppExit("Updater");
            UpdateHelper.UpdateSystem();

            InitializeComponent();
            TextVersion.Text = App.LocalVersion;

            // HasLauncher is set, so each IDllPlugin found runs its OnStart.
            try
            {
                // A failing scan is only logged, so the launcher window still opens.
                PluginService.Scan(AppDomain.CurrentDomain.BaseDirectory);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogHelper.LogType.ERROR, "插件扫描错误", ex);
            }
        }

        private void BtnGcs_OnClick(object sender, RoutedEventArgs e)
        {
            StartApp("TurboGCS.exe", "智能监控");
        }

        private void BtnPlanner_OnClick(object sender, RoutedEventArgs e)
        {
            StartApp("Planner.exe", "智能规划");
        }

        private void BtnDataProc_OnClick(object sender, RoutedEventArgs e)
        {
            // Modal: the launcher is blocked until this window closes.
            new WinDataProc { Owner = this }.ShowDialog();
        }

        private void BtnUpdate_OnClick(object sender, RoutedEventArgs e)
        {
            // 更新程序完成后重新启动本程序，本程序先退出（释放互斥体和文件）
            if (StartApp("Updater.exe", "系统更新"))
                Close();
        }

        private static bool StartApp(string fileName, string prgName)
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            // A missing program is reported to the user and not started, and the caller gets
            // false.
            if (!File.Exists(file))
            {
                InfoBox.Error(prgName + TR.Str("Launcher.NotSetup") + "！");
                return false;
            }

            LogHelper.WriteLog(LogHelper.LogType.INFO, "启动：" + prgName);
            // Process.Start returns at once; the launcher doesn't wait for the started program.
            Process.Start(file);
            return true;
        }
    }
}
