/*
 * Main window of a log viewer: the constructor wires log-server status and progress into the
 * status box and forwards list-view field and row events to the plot view. Logs reach the views
 * three ways: the convert dialog (run on a background task), a disk-log zip, or a file opened
 * through AppHub. Each way ends in OnConvertDone, which loads the position table and binds the
 * plot and list views. Export, Disk and the position load all need the list view visible. Clear
 * and Reset empty the views, and closing the window detaches from AppHub and saves LogTypeInfoSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Xml;
using Component.Share;
using Component.UAV;
using Component.UObj;
using HostShare.GUI;
using LogView.SubView;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using SharpKml.Base;
using SharpKml.Dom;
using DataTable = System.Data.DataTable;
using MessageBox = System.Windows.MessageBox;
using static LogView.LogShare;
using HelperForWin32;

namespace LogView
{
    public partial class MainWindow
    {
        /// <summary>
        /// Replaced by OnConvertDone only when CachedServer has a cached table, so it can stay
        /// null; Clear and Reset check for that.
        /// </summary>
        private LogPosView _mPosView;
        /// <summary>
        /// Set only by OnLogLoadDone after an opened log; until then Reset does nothing.
        /// </summary>
        private string _mLastSelectPath = null;
        /// <summary>
        /// Root of the NC config loaded in BtnConvert_Click; Disk stays inert while it is null.
        /// </summary>
        private XmlElement _mLogCfg;

        public MainWindow()
        {
            InitializeComponent();
            // These events can fire from the conversion task's thread, so BeginInvoke queues each
            // update onto the UI thread without blocking the sender.
            CommonLogServer.Instance.LogStatus += s => Dispatcher.BeginInvoke(new UpdateLogStatus(LabStatus.AppendText), s);
            CommonLogServer.Instance.LogProg += s => Dispatcher.BeginInvoke(new UpdateLogProgress(LogShare.UpdateLogPrg), s);
            AppHub.Interactive += OnInteractive;
            // Field additions, removals, clears and row selections in the list drive what the plot
            // view shows.
            mListView.FieldAdd += mPlotView.OnFieldAdd;
            mListView.FieldDel += mPlotView.OnFieldDel;
            mListView.FieldClear += mPlotView.OnFieldClear;
            mListView.LogRowSelected += mPlotView.OnLogRowSelected;
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            mListView.ScanFiles();
        }

        /// <summary>
        /// A log opened in the list is converted alone into the Log folder and shown.
        /// </summary>
        private void OnInteractive(object sender, InteractiveEvent e)
        {
            // Other interactive events are ignored.
            if (e.Name != InteractiveEvent.OPENED) return;
            var path = (string)e.Target;
            var dirNm = Path.GetFileNameWithoutExtension(path);
            // Unlike the convert button, this conversion runs synchronously on the UI thread. The
            // output folder is the file name without extension, e.g. "x/flight1.log" gives
            // "flight1".
            LogShare.ExecLogConvert(new[] { path }, null, null, SysShare.GetSubdir("Log"), false, dirNm);
            OnConvertDone(dirNm);
            // Recording the path is what later enables Reset.
            OnLogLoadDone(path);
        }

        private void BtnConvert_Click(object sender, RoutedEventArgs e)
        {
            var st = new DbgWinFrm.ConvertView();
            st.ShowDialog();
            // An empty OutPath ends the click with nothing converted.
            if (string.IsNullOrEmpty(st.OutPath))
                return;

            LabStatus.Text = "配置日志 - " + st.NcCfgPath + Environment.NewLine;
            // The NC config is the log config: its root element names the disk-log folder (Path).
            if (File.Exists(st.NcCfgPath))
            {
                var cfg = new XmlDocument();
                cfg.Load(st.NcCfgPath);
                _mLogCfg = cfg.DocumentElement;
            }

            // A timestamp name of eight digits, an underscore and six digits keeps each conversion
            // in its own folder.
            var dirNm = string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);
            // The conversion runs on the thread pool so the window stays responsive; progress
            // arrives through the log-server events.
            var task = System.Threading.Tasks.Task.Run(() => LogShare.ExecLogConvert(st.SelectRecv, st.NcCfgPath,
                            st.MapCfgPath, st.OutPath, true, dirNm));
            // The continuation runs on the UI thread, so OnConvertDone can touch controls. A failed
            // conversion shows its error instead.
            task.ContinueWith(s =>
            {
                // GetBaseException unwraps the task's AggregateException so the message of the
                // innermost exception is shown.
                if (s.IsFaulted) LabStatus.AppendText(s.Exception.GetBaseException().Message + Environment.NewLine);
                else OnConvertDone(dirNm);
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void OnConvertDone(string dirNm)
        {
            DataTable posDt = null;
            // Positions are loaded while the list view shows, as Export and Disk need it shown.
            if (mListView.Visibility == Visibility.Visible)
            {
                // IdleWin stays open while the load runs synchronously.
                var w = new IdleWin("正在处理日志...");
                w.Show();
                posDt = DbgWinFrm.MyCVT.LoadFromLogDb(dirNm);
                w.Close();
            }

            // Without a cached table the previous position view, if any, is kept. The position view
            // takes the lower pane.
            if (CachedServer.Inst.CachedDt != null)
                mGridView.Content = _mPosView = new LogPosView(CachedServer.Inst.CachedDt);
            // posDt is still null when the list view is hidden, and both views get it as it is.
            mPlotView.BindLog(posDt);
            mListView.BindView(dirNm, posDt);
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            SysShare.OpenDir("D:/Log/LogSim");
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clear empties all views; Reset below keeps the list view.
            mListView.ClearData();
            mGridView.ClearData();
            mPlotView.ClearData();
            _mPosView?.ClearData();
        }

        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset clears the grid, plot and position views but keeps the list view, and only
            // after a log has been opened.
            if (_mLastSelectPath == null) return;
            mGridView.ClearData();
            mPlotView.ClearData();
            _mPosView?.ClearData();
        }

        private void BtnDownload_Click(object sender, RoutedEventArgs e)
        {
            var diag = new MetroProgressDialog("数据下载中");
            // ReSharper disable once AsyncVoidLambda
            diag.Download("MOBAXTERM_Portable.zip", "datalink",
                async () => await this.ShowMessageAsync(@"数据下载", "下载完成"),
                async ex => await this.ShowMessageAsync("数据下载出错", ex));
        }

        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            if (mListView.Visibility != Visibility.Visible) return;

            // Other UAV types make Export do nothing.
            if (CachedServer.Inst.UavType == UAVTYPE.SS820 || CachedServer.Inst.UavType == UAVTYPE.SS620)
            {
                ((DragDropView)(_mPosView?.Content ?? mGridView.Content)).GetSelectPos(true, out var posData);
                // Positions come from the position view's content, or from the grid's content when
                // there is none; fewer than two positions show a message instead.
                if (posData.Count <= 1)
                {
                    this.ShowMessageAsync("导出定位数据", "没有定位数据");
                    return;
                }

                var dlg = new SaveFileDialog
                {
                    Title = @"位置数据导出",
                    FileName = @"sd_pos",
                    Filter = @"KML文件(*.kml)|*.kml|数传文件(*.pos)|*.pos",
                    InitialDirectory = Component.Share.SysShare.GetSubdir("log")
                };
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                var ext = Path.GetExtension(dlg.FileName);
                // The check ignores case, and any other extension, .pos included, is written by
                // DumpToPos.
                if (ext.ToLower().EndsWith(".kml"))
                    DumpToKml(posData, dlg.FileName);
                else
                    DumpToPos(posData, dlg.FileName);
            }
        }

        private void BtnDisk_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            // Needs the config from a previous Convert and a visible list view.
            if (_mLogCfg == null || mListView.Visibility != Visibility.Visible) return;

            var outDir = SysShare.GetSubdir("Log");
            if (string.IsNullOrEmpty(outDir)) return;

            var dlg = new OpenFileDialog
            {
                InitialDirectory = _mLogCfg.GetAttribute("Path"),
                Title = "Load Disk Log File",
                Filter = "Disk Log File(*.Zip)|*.Zip|所有文件(*.*)|*.*",
                RestoreDirectory = true,
                Multiselect = false,
                CheckFileExists = true
            };

            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // The id is taken from the file name using the markers "log_" and "_", and it names
            // the folder that OnConvertDone loads.
            var id = dlg.FileName.GetSubString("log_", "_");
            // Runs synchronously, so OnConvertDone sees the finished conversion.
            LogShare.ConvertDiskLog(_mLogCfg, dlg.FileName, id, outDir);
            OnConvertDone(id);
        }

        private void OnLogLoadDone(object sender)
        {
            // The sender is the opened log's path.
            _mLastSelectPath = (string) sender;
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // AppHub keeps its handler list after the window closes, so detaching here stops it
            // from reaching this closed window.
            AppHub.Interactive -= OnInteractive;
            LogTypeInfoSet.Inst.Save();
        }
    }
}
