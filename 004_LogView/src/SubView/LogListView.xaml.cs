using System;
using System.IO;
using System.Linq;
using System.Data;

using System.Windows;
using System.Windows.Controls;

using HelperForWin32;

namespace LogView.SubView
{
    /// <summary>
    /// LogListView.xaml 的交互逻辑
    /// </summary>
    public partial class LogListView : UserControl
    {
        public LogListView()
        {
            InitializeComponent();
        }

        bool _mIsRending;

        /// <summary>
        /// Names of the log viewer's settings, read through N.Setting. (Nested here: a class
        /// LogView.LogView would hide the namespace LogView from the generated XAML code.)
        /// </summary>
        static class LogView
        {
            /// <summary>
            /// The folder whose *.TLog and *.lDR files the list shows.
            /// </summary>
            internal const string LOG_PATH = "LogPath";
        }

        internal void OnLoadDone(object sender)
        {
        }

        private void OnLogFileSelectedChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            FileInfo file = this.ListLogFiles.SelectedItem as FileInfo;
            // A cleared selection, as after ScanFiles swaps ItemsSource, gives a null item, so
            // nothing is opened then.
            if (file == null) return;
            this.Ni(this, InteractiveEvent.Opened(file.FullName));
        }

        internal void ScanFiles()
        {
            ScanFiles(N.Setting.Get(LogView.LOG_PATH));
        }

        internal void ScanFiles(string logPath)
        {
            // Extensions match case-sensitively and whole, so a file without extension is left
            // out. ToArray scans once, so the ListBox never re-reads the folder when it enumerates.
            this.ListLogFiles.ItemsSource = (from FileInfo file in RgxFileScanner.Scan(logPath)
                                             where "|.TLog|.lDR|".Contains("|" + file.Extension + "|")
                                             orderby file.Name descending
                                             select file).ToArray();
        }

        /// <summary>
        /// Lists the positions of the converted log dirNm by time.
        /// </summary>
        internal void BindView(string dirNm, DataTable posDt)
        {
            this.ToolTip = dirNm;
            this.ListLogFiles.DisplayMemberPath = "Utc";
            this.ListLogFiles.ItemsSource = posDt?.DefaultView;
        }

        internal void ClearData()
        {
            this.ToolTip = null;
            this.ListLogFiles.DisplayMemberPath = null;
            this.ListLogFiles.ItemsSource = null;
        }
    }
}
