/*
 * A WPF control that lists position-data logs in two places: on the drone, through transactions
 * sent by HostComponent, and in a local folder. It can download, export to KML and delete those
 * logs. Board work is asynchronous: a method registers a handler on HostComponent.Properties under
 * Status.Keys.MetaTag and then sends a TransactGetLogMeta. The handler advances on each reply's
 * Step and unregisters itself when that step succeeds. Disk work runs synchronously. PrgTxt.Tag
 * holds the folder currently shown, and export and clear both read it back. _mStartTime is shared
 * by the pull requests and by the three-minute timeouts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HostShare.Service;
using Component.Transact;
using Component.UAV;
using Component.UObj;
using Component.Survey;
using HostShare.GUI;
using System.Windows;
using System.Windows.Controls;

namespace GISView
{
    public partial class PosDataCtrl : UserControl
    {
        /// <summary>
        /// Reference time for pull requests and for elapsed-time timeouts. It is parsed from the
        /// reply's sync time or from the selected log's SaveName, and becomes DateTime.MinValue
        /// when that parse fails.
        /// </summary>
        private DateTime _mStartTime;
        /// <summary>
        /// Time of the latest unsuccessful pull step; subtracting _mStartTime from it gives the
        /// elapsed span.
        /// </summary>
        private DateTime _mStepTime;
        /// <summary>
        /// Holds the board path after a scan, then the selected log's SaveName for download or
        /// board clear, then each item's caption while clearing disk entries.
        /// </summary>
        private string _mCurList;
        /// <summary>
        /// The folder currently listed on disk; subfolder names are cut relative to its length.
        /// </summary>
        private string _mCurPosPath;

        public PosDataCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs through the Dispatcher, so transaction callbacks can call it too. A null info keeps
        /// the current text, but pct is always applied, so hiding with the default pct resets the
        /// bar to 0.
        /// </summary>
        private void SetProgress(bool visible, string info = null, int pct = 0)
        {
            Dispatcher.Invoke(() =>
            {
                PrgBar.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
                if (info != null) PrgTxt.Text = info;
                PrgBar.Value = pct;
            });
        }

        /// <summary>
        /// All three Render overloads ignore their argument and rescan both lists: the board scan
        /// finishes asynchronously, the disk scan before returning.
        /// </summary>
        internal void Render(PlanTask task = null)
        {
            ScanPosFileOnBoard();
            ScanPosFileOnDisk();
        }

        internal void Render(PlanCombine combine)
        {
            ScanPosFileOnBoard();
            ScanPosFileOnDisk();
        }

        internal void Render(PlanFreeLine freeLine)
        {
            ScanPosFileOnBoard();
            ScanPosFileOnDisk();
        }

        internal void ScanPosFileOnBoard()
        {
            var trans = new TransactGetLogMeta(MetaKey.Transact.ScanPosFile, null, true);
            // Enable must be true here, or OnTransGetLogMetaMsg drops every reply for this
            // transaction.
            trans.State = true;
            trans.Enable = true;
            trans.SaveStatus = 0;
            trans.IsAppend = false;

            _mCurList = HostDataCenter.BoardPath;
            ListPosOnBoard.ItemsSource = null;
            ListPosOnBoard.Items.Clear();

            // Without Properties no handler can be attached, so the method returns before showing
            // progress or sending, leaving the board list empty.
            if (HostComponent.Properties == null) return;

            lock (HostComponent.Properties)
            {
                // Removing before adding keeps a single registration when the scan is repeated;
                // otherwise each reply would be handled once per earlier scan.
                HostComponent.Properties.RemoveHandler(Status.Keys.MetaTag, OnTransGetLogMetaMsg);
                HostComponent.Properties.AddHandler(Status.Keys.MetaTag, OnTransGetLogMetaMsg);
            }

            SetProgress(true, "正在扫描无人机端数据。。。", 30);

            HostComponent.Send(trans);
        }

        internal void ScanPosFileOnDisk(string path = null)
        {
            _mCurPosPath = path ?? BoardDataCtrl.BoardDataPath;
            ListPosOnDisk.ItemsSource = null;
            ListPosOnDisk.Items.Clear();

            // The default tail comes from Str.GetFilePosPath. With an explicit path, it is rebuilt
            // from the last two segments, e.g. "C:\a\b\c" gives "\b\c".
            var tailPath = Str.GetFilePosPath();
            if (path != null)
            {
                var tmp = _mCurPosPath.Split('\\');
                // A path with fewer than two segments returns here, leaving the disk list cleared
                // and the status text unchanged.
                if (tmp.Length < 2) return;
                tailPath = @"\" + tmp[tmp.Length - 2] + @"\" + tmp[tmp.Length - 1];
            }
            PrgTxt.Text = "显示目录：" + _mCurPosPath + tailPath;
            // The Tag keeps the displayed path so the export and clear buttons can read back the
            // folder they work in.
            PrgTxt.Tag = _mCurPosPath + tailPath;

            // Each subfolder name is cut after the listed path's length, e.g. "D:\data\2020" under
            // "D:\data" becomes "\2020" and shows as "> \2020\".
            var dirLen = _mCurPosPath.Length;

            var posPaths = Directory.GetDirectories(_mCurPosPath).Select(dir =>
                dir.Substring(dirLen, dir.Length - dirLen)).ToList();
            // The parent entry is always first; double-clicking it rescans the default path.
            ListPosOnDisk.Items.Add(new ListBoxItem()
            {
                Content = "... 上一级目录",
                Foreground = UAVItemRender.Foreground,
                FontFamily = UAVItemRender.FontDigital,
            });
            foreach (var sub in posPaths)
            {
                // An empty remainder is skipped so no bare "> \" entry is added.
                if (sub.Length == 0) continue;
                var list = new ListBoxItem()
                {
                    Content = "> " + sub + "\\",
                    Foreground = UAVItemRender.Foreground,
                    FontFamily = UAVItemRender.FontDigital,
                };
                ListPosOnDisk.Items.Add(list);
            }

            // Only the extension is tested. A data file and its backup with the same base name
            // therefore add two identical entries.
            var exts = new[] { Str.GNssData, Str.GNssDataBak };
            var posFiles = from file in Directory.EnumerateFiles(_mCurPosPath)
                           where exts.Contains(Path.GetExtension(file).TrimStart('.'))
                           select Path.GetFileNameWithoutExtension(file);
            // Names are sorted in descending ordinal-culture string order, so "b" is listed before
            // "a".
            var orderFiles = posFiles.OrderByDescending(p => p).ToList();
            foreach (var fn in orderFiles)
            {
                var list = new ListBoxItem()
                {
                    Content = fn,
                    Foreground = UAVItemRender.Foreground,
                    FontFamily = UAVItemRender.FontDigital,
                    ToolTip = fn,
                };
                ListPosOnDisk.Items.Add(list);
            }
        }

        /// <summary>
        /// Handles board-scan replies in two steps. OrderList requests the metadata, and DumpList
        /// fills ListPosOnBoard.
        /// </summary>
        private void OnTransGetLogMetaMsg(TransactBase sender)
        {
            if (sender == null || !sender.Enable) return;
            if (sender.Action != MetaKey.Transact.ScanPosFile) return;

            var trans = (TransactGetLogMeta)sender;
            switch (trans.Step)
            {
                case TransactGetLogMeta.StepCode.OrderList:
                    {
                        if (trans.State)
                        {
                            // On a failed parse _mStartTime becomes DateTime.MinValue. The pull
                            // asks for up to 100 entries and tags the reply DumpList, so it lands
                            // in the next case.
                            DateTime.TryParse(trans.SyncStartTime, out _mStartTime);
                            trans.GetMetasPull(_mStartTime, 100, "4",
                                TransactGetLogMeta.StepCode.DumpList);
                        }
                        else
                        {
                            SetProgress(false, "Failed: 无人机数据扫描失败。", 0);
                        }
                    }
                    break;

                case TransactGetLogMeta.StepCode.DumpList:
                    {
                        if (trans.State)
                        {
                            var metas = trans.GetLogMetaList();
                            // A null list is re-requested with count 1 under the same step, so
                            // this case repeats until a list arrives or the state fails.
                            if (metas == null)
                            {
                                trans.GetMetasPull(_mStartTime, 1, "4",
                                    TransactGetLogMeta.StepCode.DumpList);
                                break;
                            }
                            // The list's items are made and added on the UI thread.
                            Dispatcher.Invoke(() =>
                            {
                            lock (HostComponent.Properties)
                            {
                                // Only the last 50 entries are shown: with 120 metas the loop
                                // starts at 70, and with 30 it starts at 0.
                                var start = metas.Count < 50 ? 0 : metas.Count - 50;
                                for (var i = start; i < metas.Count; i++)
                                {
                                    var meta = metas[i];
                                    var list = new ListBoxItem()
                                    {
                                        Content = new UAVItemRender(meta),
                                        Foreground = UAVItemRender.Foreground,
                                        FontFamily = UAVItemRender.FontDigital,
                                        ToolTip = meta.Name,
                                    };
                                    ListPosOnBoard.Items.Add(list);
                                }
                            }
                            });
                            SetProgress(false);

                            // The handler leaves only after a successful dump. A failed scan stays
                            // registered until the next scan's remove-then-add.
                            HostComponent.Properties.RemoveHandler(Status.Keys.MetaTag, OnTransGetLogMetaMsg);
                        }
                        else
                        {
                            SetProgress(false, "Failed: 日志扫描失败。", 0);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Downloads the log selected on the board. Replies come through OnTransGetPosDataMsg,
        /// which keeps pulling until success or a three-minute timeout.
        /// </summary>
        private void BtnDownload_OnClick(object sender, RoutedEventArgs e)
        {
            if (ListPosOnBoard.SelectedItems.Count == 0)
            {
                var text = "尚未选择无人机日志。";
                this.InfoBoxOk(text);
                SetProgress(false, null, 0);
                return;
            }
            var item = (ListBoxItem) ListPosOnBoard.SelectedItem;
            // SelectedItem is the first selection, so only one log is requested even when several
            // are selected.
            _mCurList = ((UAVItemRender) item.Content).SaveName;

            var trans = new TransactGetLogMeta(MetaKey.Transact.ScanPosFile, false);
            // The elapsed time in OnTransGetPosDataMsg is measured from this parsed name; an
            // unparsable name leaves DateTime.MinValue.
            DateTime.TryParse(_mCurList, out _mStartTime);
            trans.SyncStartOrder = _mCurList;
            trans.State = true;
            trans.Enable = true;
            lock (HostComponent.Properties)
            {
                // Added without a prior removal, so each click adds another registration until a
                // successful PullPosData removes one.
                HostComponent.Properties.AddHandler(Status.Keys.MetaTag, OnTransGetPosDataMsg);
            }

            SetProgress(true, "正在下载日志。。。", 10);
            HostComponent.Send(trans);
        }

        private void OnTransGetPosDataMsg(TransactBase sender)
        {
            if (sender == null || !sender.Enable) return;
            if (sender.Action != MetaKey.Transact.ScanPosFile) return;

            var trans = (TransactGetLogMeta)sender;
            switch (trans.Step)
            {
                case TransactGetLogMeta.StepCode.OrderList:
                    {
                        if (trans.State)
                        {
                            // One entry is pulled with step PullPosData, so the next reply is
                            // handled by the second case.
                            trans.GetMetasPull(_mStartTime, 1, "4",
                                TransactGetLogMeta.StepCode.PullPosData);
                        }
                        else
                        {
                            SetProgress(false, "Failed: 日志扫描失败。", 0);
                        }
                    }
                    break;

                case TransactGetLogMeta.StepCode.PullPosData:
                    {
                        if (trans.State)
                        {
                            SetProgress(false, "完成 日志下载。", 100);
                            // The disk list is rebuilt on the UI thread at the default path, so a
                            // newly written file shows up.
                            Dispatcher.Invoke(() => ScanPosFileOnDisk());
                            HostComponent.Properties.RemoveHandler(Status.Keys.MetaTag,
                                OnTransGetPosDataMsg);
                        }
                        else
                        {
                            // An unsuccessful step is treated as still in progress. The pull is
                            // resent until more than three minutes have passed since _mStartTime.
                            _mStepTime = DateTime.Now;
                            var span = _mStepTime - _mStartTime;
                            if (span.TotalMinutes > 3)
                            {
                                _mStartTime = _mStepTime;
                                SetProgress(false, "Timeout: 日志下载结束。", 100);
                                break;
                            }

                            // Progress maps seconds onto 10–99: at 90 s, 90*90/180 = 45 gives 55;
                            // at 200 s, 200 % 180 = 20 gives 20.
                            var val = 10 + ((int)span.TotalSeconds % 180) * 90 / 180;
                            SetProgress(true, "继续下载日志。。。", val);

                            // On the timeout path above, no new pull is sent and the handler stays
                            // registered.
                            HostComponent.Send(trans.PullNewMsg());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Concatenates the lines of every selected data file in the shown folder and writes them
        /// as one KML file.
        /// </summary>
        private void BtnExport_OnClick(object sender, RoutedEventArgs e)
        {
            if (PrgTxt.Tag == null ||
                !Directory.Exists((string)PrgTxt.Tag)) return;

            var localPath = (string)PrgTxt.Tag;

            var strLines = new List<string>();
            // Every item goes into the same file, written once after all are read.
            var kmlFn = IdFormatter.CombinePath(localPath, $"UAV-PosData.kml");
            foreach (var sel in ListPosOnDisk.SelectedItems)
            {
                var item = (ListBoxItem)sel;

                // Folder and parent entries build names that do not exist. They reach the else
                // branch, which logs and stops the loop; lines already gathered are still
                // exported.
                var jsFn = localPath + @"\" + item.Content + @"." + Str.GNssData;
                var bakFn = localPath + @"\" + item.Content + @"." + Str.GNssDataBak;

                // The primary file is preferred and the backup is read only when the primary is
                // missing, so each item contributes one file at most.
                if (File.Exists(jsFn))
                {
                    var bulkLines = File.ReadAllLines(jsFn);
                    strLines.AddRange(bulkLines);
                }
                else if (File.Exists(bakFn))
                {
                    var bulkLines = File.ReadAllLines(bakFn);
                    strLines.AddRange(bulkLines);
                }
                else
                {
                    var fileMsg = File.Exists(jsFn) ? jsFn :
                                  File.Exists(bakFn) ? bakFn : "NOT-FOUND";
                    HostComponent.LogErrorFormat("位置数据{0}不存在，导出操作终止。", fileMsg);
                    break;
                }
            }
            if (strLines.Count > 0)
                DumpToKml(strLines, kmlFn);
        }

        /// <summary>
        /// Turns each JSON line into a KML point, skipping points too close to the last one kept.
        /// It then wraps the points in DetectorDrawer's head and tail and writes the file.
        /// </summary>
        private void DumpToKml(List<string> strLines, string fn)
        {
            // The first point is compared against a default-constructed PointLLA.
            var pLLALast = new PointLLA();
            // Indexed by jsObj.Error: 0 is red, 1 orange, 2 and 3 magenta. Any other value throws,
            // and the point is skipped by the catch below.
            var colors = new[] { "red", "orange", "magenta" , "magenta" };
            var body = new List<string>();
            for (int i = 0; i < strLines.Count; i++)
            {
                try
                {
                    var line = strLines[i];
                    var jsObj = Str.Val<JsObj>(line);
                    var pLLA = new PointLLA(jsObj.LLA0);
                    var dist0 = pLLA.GetDistance(pLLALast);
                    // pLLALast moves only when a point is kept. Slow drift therefore accumulates
                    // until it exceeds DeltaDist, and then a point is drawn.
                    if (dist0 > HostComponent.DeltaDist) {
                        DetectorDrawer.DumpToLines(body, pLLA,
                            colors[jsObj.Error], tag: i.ToString(),
                            tips: jsObj.ToName(),
                            yOffset: -6, zOffset: -2.46, scale: 1.25);
                        pLLALast = pLLA;
                    }
                    else {
                        HostComponent.LogMessageFormat("本次坐标点与上次坐标点太近:指定:{0} 实际:{1}", dist0, HostComponent.DeltaDist);
                    }
                }
                catch (Exception ex)
                {
                    HostComponent.LogMessage(ex.Message, LogHelper.LogType.Error);
                }
            }

            // Head, body and tail must be written in this order to form the document.
            var dump = new List<string>();
            DetectorDrawer.DumpHead(dump);
            dump.AddRange(body);
            DetectorDrawer.DumpTail(dump);

            File.WriteAllLines(fn, dump);
            this.InfoBoxOk($"标签已导出到{fn}成功！");
        }

        /// <summary>
        /// Both clear buttons share this handler and branch on the button's caption text. One
        /// branch sends a board clear transaction; the other deletes files in the shown folder.
        /// </summary>
        private void BtnClear_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = (Button)sender;
            var numbers = 0;

            if ((string)btn.Content == "清空无人机列表")
            {
                _mCurList = null;
                // With nothing selected, _mCurList stays null and the parse yields
                // DateTime.MinValue, so the transaction carries a null SyncStartOrder.
                numbers = ListPosOnBoard.SelectedItems.Count;
                if (numbers > 0)
                {
                    var item = (ListBoxItem)ListPosOnBoard.SelectedItems[0];
                    _mCurList = ((UAVItemRender)item.Content).SaveName;
                }

                var trans = new TransactGetLogMeta(MetaKey.Transact.ClearPosFile, true);
                DateTime.TryParse(_mCurList, out _mStartTime);
                trans.SyncStartOrder = _mCurList;
                trans.State = true;
                trans.Enable = true;

                lock (HostComponent.Properties)
                {
                    HostComponent.Properties.AddHandler(Status.Keys.MetaTag, OnTransactClearLogMsg);
                }

                SetProgress(true, "正在清理无人机数据。。。", 10);
                HostComponent.Send(trans);
            }
            else
            {
                // Disk branch: the target folder is the shown path, extended by the selected
                // folder entry if there is one.
                var localPath = (string)PrgTxt.Tag;
                var selItem = (ListBoxItem)ListPosOnDisk.SelectedItem;
                var subPath = selItem == null ? string.Empty : (string)selItem.Content;
                if (Directory.Exists(localPath) && subPath.StartsWith("> "))
                {
                    // e.g. "> \2020\" turns "D:\data" into "D:\data\2020\".
                    localPath += subPath.Substring(2).Trim();
                }
                if (!Directory.Exists(localPath))
                {
                    HostComponent.LogErrorFormat("指定目录{0}不存在", localPath);
                    return;
                }

                // The selection is copied with ToList because entries are removed from the list
                // inside the loop.
                foreach (var items in ListPosOnDisk.SelectedItems.Cast<ListBoxItem>().ToList())
                {
                    _mCurList = (string)items.Content;
                    if (!_mCurList.StartsWith("> "))
                    {
                        var fn = localPath + @"\" + _mCurList + @"." + Str.GNssData;
                        if (File.Exists(fn))
                        {
                            File.Delete(fn);
                            numbers++;
                        }
                        fn = localPath + @"\" + _mCurList + @"." + Str.GNssDataBak;
                        if (File.Exists(fn))
                        {
                            File.Delete(fn);
                            numbers++;
                        }
                        // The KML and UAV-BleachData files are deleted with the first file entry;
                        // later entries find them gone and do not count them again.
                        fn = IdFormatter.CombinePath(localPath, $"UAV-PosData.kml");
                        if (File.Exists(fn))
                        {
                            File.Delete(fn);
                            numbers++;
                        }
                        fn = IdFormatter.CombinePath(localPath, $"UAV-BleachData");
                        if (File.Exists(fn))
                        {
                            File.Delete(fn);
                            numbers++;
                        }
                    }
                    else if (_mCurList.StartsWith("> "))
                    {
                        var path = localPath + _mCurList.Substring(2).Trim();
                        if (Directory.Exists(path))
                        {
                            // Only files directly in the folder are deleted, except those ending
                            // in .2d or .3d; subfolders are left alone.
                            var files = from fn in Directory.GetFiles(path)
                                        where !fn.EndsWith(".2d") && !fn.EndsWith(".3d")
                                        select fn;
                            foreach (var fn in files)
                            {
                                File.Delete(fn);
                                numbers++;
                            }
                        }
                    }
                    // Only file entries are removed from view, and only when the caption matches
                    // the local-clear caption. Folder entries and those starting with "-|■" stay.
                    if (_mCurList.StartsWith("> ")) continue;
                    if (_mCurList.StartsWith("-|■")) continue;
                    if ((string)btn.Content != "清空本机列表") continue;

                    ListPosOnDisk.Items.Remove(items);
                }

                // The reported count is the number of files deleted, not of entries removed.
                this.InfoBoxOk("清除了 " + numbers + " 条日志。");
            }
        }

        /// <summary>
        /// Handles board-clear replies. The whole step switch runs on the UI thread, resending
        /// pulls until success or three minutes.
        /// </summary>
        private void OnTransactClearLogMsg(TransactBase sender)
        {
            if (sender == null || !sender.Enable) return;
            if (sender.Action != MetaKey.Transact.ClearPosFile) return;

            var trans = (TransactGetLogMeta)sender;
            Dispatcher.Invoke(() =>
            {
                switch (trans.Step)
                {
                    case TransactGetLogMeta.StepCode.OrderList:
                        {
                            if (trans.State)
                            {
                                SetProgress(false, "完成 无人机数据列表清理。", 100);
                                HostComponent.Properties.RemoveHandler(Status.Keys.MetaTag, OnTransactClearLogMsg);
                            }
                            else
                            {
                                _mStepTime = DateTime.Now;
                                var span = _mStepTime - _mStartTime;
                                if (span.TotalMinutes > 3)
                                {
                                    _mStartTime = DateTime.Now;
                                    SetProgress(false, "Timeout: 无人机数据列表清理结束", 100);
                                    // On timeout the disk list is rescanned at the default path.
                                    ScanPosFileOnDisk();
                                    break;
                                }

                                // At 100 s, 100*90/200 = 45 gives 55. The three-minute timeout
                                // stops it before the modulo wraps, so the bar peaks near 91.
                                var val = 10 + (int)(span.TotalSeconds % 200) * 90 / 200;
                                SetProgress(true, "继续清理。。。", val);

                                HostComponent.Send(trans.PullNewMsg());
                            }

                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Shows the download and board-clear buttons while the board list has focus, and the
        /// export and disk-clear buttons while the disk list has focus.
        /// </summary>
        private void OnListGotFocus(object sender, RoutedEventArgs e)
        {
            var list = (ListBox)sender;
            BtnDownload.Visibility = list == ListPosOnBoard ?
                Visibility.Visible : Visibility.Hidden;
            BtnClearBoard.Visibility = BtnDownload.Visibility;

            BtnExport.Visibility = list == ListPosOnDisk ?
                Visibility.Visible : Visibility.Hidden;
            BtnClearDisk.Visibility = BtnExport.Visibility;
        }

        /// <summary>
        /// An empty or parent entry rescans the default path. A folder entry has its leading '&gt;'
        /// and spaces stripped, e.g. "&gt; \2020\" becomes "\2020\", and is appended to
        /// BoardDataPath rather than to the folder currently shown.
        /// </summary>
        private void OnDiskListPosMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var list = (ListBoxItem)ListPosOnDisk.SelectedItem;
            if (Str.IsEmpty((string)list.Content) || (string)list.Content == "... 上一级目录")
            {
                ScanPosFileOnDisk();
            }
            else
            {
                var cp = BoardDataCtrl.BoardDataPath + ((string)list.Content).TrimStart('>', ' ');
                ScanPosFileOnDisk(cp);
            }
        }
    }
}
