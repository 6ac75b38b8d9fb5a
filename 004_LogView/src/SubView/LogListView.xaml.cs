using System;
using System.IO;
using System.Linq;
using System.Data;

using System.Windows;
using System.Windows.Controls;

using HelperForWin32;
using LogView.Entity;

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
        /// A field "table#column" of the bound log is picked or dropped, the fields of a table
        /// are cleared, a position row is picked.
        /// </summary>
        internal event Action<object, string> FieldAdd, FieldDel, FieldClear;
        internal event Action<object> LogRowSelected;

        /// <summary>
        /// Names of the log viewer's settings, read through AppHub.Setting. (Nested here: a class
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
            if (this.ListLogFiles.SelectedItem is DataRowView row)
            {
                LogRowSelected?.Invoke(new LogDocument.LogRow { Ts = row["Ts"] as double? });
                return;
            }
            FileInfo file = this.ListLogFiles.SelectedItem as FileInfo;
            // A cleared selection, as after ScanFiles swaps ItemsSource, gives a null item, so
            // nothing is opened then.
            if (file == null) return;
            this.Notify(this, InteractiveEvent.Opened(file.FullName));
        }

        internal void ScanFiles()
        {
            ScanFiles(AppHub.Setting.Get(LogView.LOG_PATH));
        }

        internal void ScanFiles(string logPath)
        {
            // Extensions match case-sensitively and whole, so a file without extension is left
            // out. ToArray scans once, so the ListBox never re-reads the folder when it enumerates.
            this.ListLogFiles.ItemsSource = (from FileInfo file in FileScanner.Scan(logPath)
                                             where "|.TLog|.lDR|".Contains("|" + file.Extension + "|")
                                             orderby file.Name descending
                                             select file).ToArray();
        }

        /// <summary>
        /// Lists the positions of the converted log dirNm by time.
        /// </summary>
        internal void BindView(string dirNm, DataTable posDt)
        {
            ClearData();
            // The numeric columns of the log's timed tables are the fields to plot.
            _mIsRending = true;
            this.ListFields.ItemsSource = posDt?.DataSet.Tables.Cast<DataTable>().Where(t => t.Columns.Contains("Ts"))
                .SelectMany(t => t.Columns.Cast<DataColumn>().Where(c => c.DataType == typeof(double) && c.ColumnName != "Ts")
                    .Select(c => t.TableName + "#" + c.Ordinal)).ToArray();
            _mIsRending = false;
            this.ToolTip = dirNm;
            this.ListLogFiles.DisplayMemberPath = "Utc";
            this.ListLogFiles.ItemsSource = posDt?.DefaultView;
        }

        private void OnFieldSelectedChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_mIsRending) return;
            foreach (string field in e.AddedItems) FieldAdd?.Invoke(this, field);
            foreach (string field in e.RemovedItems) FieldDel?.Invoke(this, LogPlotUtil.GetSeriesName(field, out _));
        }

        internal void ClearData()
        {
            _mIsRending = true;
            foreach (var name in ((this.ListFields.ItemsSource as string[]) ?? new string[0]).Select(f => LogPlotUtil.GetSeriesName(f, out _)).Distinct())
                FieldClear?.Invoke(this, name);
            this.ListFields.ItemsSource = null;
            _mIsRending = false;
            this.ToolTip = null;
            this.ListLogFiles.DisplayMemberPath = null;
            this.ListLogFiles.ItemsSource = null;
        }
    }
}
