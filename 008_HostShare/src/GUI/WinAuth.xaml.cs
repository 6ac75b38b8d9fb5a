/*
 * Shows the machine code and the saved licence, accepts a typed or imported licence, and saves it
 * only when Security.Verify accepts it.
 */
using System.IO;
using System.Windows;
using HostShare.Service;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace HostShare.GUI
{
    /// <summary>
    /// 授权窗口：显示本机机器码，输入或导入授权码；授权码与本机相符时保存并返回 true
    /// </summary>
    public partial class WinAuth : MetroWindow
    {
        public WinAuth()
        {
            InitializeComponent();
            TextHardCode.Text = Security.HardCode;
            TextLicense.Text = ConfigurationManager.Verify;
        }

        private void BtnFile_OnClick(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = "授权文件|*.lic;*.txt|所有文件|*.*" };
            if (dlg.ShowDialog(this) == true)
                TextLicense.Text = File.ReadAllText(dlg.FileName).Trim();
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            var lic = TextLicense.Text.Trim();
            if (!Security.Verify(lic))
            {
                // A licence that fails the check leaves the window open and the saved licence
                // unchanged.
                InfoBox.Error("授权码与本机不符", "授权");
                return;
            }

            ConfigurationManager.Verify = lic;
            ConfigurationManager.Save();
            // Setting DialogResult closes the window; WPF allows this only when the window was
            // opened with ShowDialog.
            DialogResult = true;
        }
    }
}
