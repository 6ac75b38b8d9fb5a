/*
 * Dialog that records whether a binary or a full log was chosen. Callers read SelType after it
 * closes, and it stays BinLog if the window is closed without pressing OK.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace HostShare.GUI
{
    /// <summary>
    /// Interaction logic for WinLogType.xaml
    /// </summary>
    public partial class WinLogType : MetroWindow
    {
        public enum LogType
        {
            BinLog,
            FullLog
        }

        public LogType SelType = LogType.BinLog;

        public WinLogType()
        {
            InitializeComponent();
            Owner = ShareData.PobjVehModel.MainWin;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so both unchecked and indeterminate select FullLog.
            if (RdbBin.IsChecked == true)
                SelType = LogType.BinLog;
            else
                SelType = LogType.FullLog;

            Close();
        }
    }
}
