/*
 * Shows the pending update that UpdateHelper has already worked out and lets the user download it.
 * It starts the main program and closes itself on success, on cancel, or when nothing is pending;
 * a failed download keeps the window open for another try.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace Updater
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑：列出需要更新的文件，下载后启动SystemMain
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            Title = UpdateHelper.AppName + " 系统更新";
            // DownloadSize is in bytes, and 1048576 bytes make one MB, so 5242880 shows as 5.00MB.
            TextInfo.Text = "当前版本：" + UpdateHelper.LocalVersion + "　最新版本：" + UpdateHelper.LatestVersion +
                            "　下载大小：" + (UpdateHelper.DownloadSize / 1048576.0).ToString("F2") + "MB\n" + UpdateHelper.Content;
            // Binds to the table that exists now; FindUpdateFiles replaces DtUpdateFiles, so it
            // must have run before this window is built.
            GridFiles.ItemsSource = UpdateHelper.DtUpdateFiles.DefaultView;

            Loaded += (s, e) =>
            {
                // With nothing to update, the window hands over at once; StartMain also closes it.
                if (UpdateHelper.DtUpdateFiles.Rows.Count == 0)
                {
                    StartMain();
                }
            };
        }

        private async void BtnUpdate_OnClick(object sender, RoutedEventArgs e)
        {
            // 固定翼固件版本有变化时先确认
            if (UpdateHelper.IsShow && new WinConfirm().ShowDialog() != true)
            {
                return;
            }

            BtnUpdate.IsEnabled = false;
            TextStatus.Text = "正在下载...";
            try
            {
                // The download runs on a worker thread, and await resumes on the UI thread, so the
                // controls below can be touched.
                await Task.Run(() => UpdateHelper.DownloadUpdate());
            }
            catch (Exception ex)
            {
                TextStatus.Text = "";
                BtnUpdate.IsEnabled = true;
                InfoBox.Error(ex.Message, "系统更新");
                return;
            }

            StartMain();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            StartMain();
        }

        private void StartMain()
        {
            try
            {
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UpdateHelper.SystemMain + ".exe"));
            }
            catch (Exception ex)
            {
                InfoBox.Error(ex.Message, "系统更新");
            }

            // Runs even when the launch failed, after the error box.
            Close();
        }
    }
}
