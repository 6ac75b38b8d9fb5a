using System;
using System.IO;
using System.Linq;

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
            // Extensions match case-sensitively as substrings of the list. ToArray scans once, so
            // the ListBox never re-reads the folder when it enumerates.
            this.ListLogFiles.ItemsSource = (from FileInfo file in RgxFileScanner.Scan(logPath)
                                             where file.Extension == null ||
                                                     "|.TLog|.lDR".Contains(file.Extension)
                                             orderby file.Name descending
                                             select file).ToArray();
        }
    }
}
