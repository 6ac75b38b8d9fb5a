/*
 * Shows every UObj field in a WPF DataGrid backed by a DataTable, and drives download, upload,
 * watch and save through Facade. InitGridCtrl rebuilds the table from Facade.UObjAdmin at
 * construction and after each filter change. The state column holds display text from State2Str,
 * and UpdateUObj finds edited rows by comparing that text. Buttons first mark rows with an
 * in-progress state and then start the operation; Facade.TransactMsg later reports each finished
 * transaction, and the UpdateGrid overloads write the final state on the UI thread. A counter
 * shared by the UpdateGrid overloads drives the progress bar.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Insight.Project;
using System.Data;
using System.Windows.Media.TextFormatting;

using Component.UObj;
using Component.UAV;
using HostShare.Service;

namespace Insight
{
    public partial class UObjGrid : UserControl
    {
        public UObjGrid()
        {
            InitializeComponent();

            // One row per UObj field; the id column is the key that every lookup and update uses
            // to find a row.
            _mUObjTable = new DataTable("UObjTable");
            _mUObjTable.Columns.Add(new DataColumn(_sIdxColName, typeof(uint)));
            _mUObjTable.Columns.Add(new DataColumn(_sNameColName, typeof(string)));
            _mUObjTable.Columns.Add(new DataColumn(_sValColName, typeof(double)));
            _mUObjTable.Columns.Add(new DataColumn(_sAliasColName, typeof(string)));
            _mUObjTable.Columns.Add(new DataColumn(_sSizeColName, typeof(int)));
            _mUObjTable.Columns.Add(new DataColumn(_sOffsetColName, typeof(int)));
            _mUObjTable.Columns.Add(new DataColumn(_sStateColName, typeof(string)));

            // DataContext and ItemsSource share one view, so both see the same sort and the same
            // rows.
            DataContext = _mUObjTable.DefaultView;

            var dt = _mUObjTable.DefaultView;
            // Sorting on the id column keeps rows in field-id order, whatever order InitGridCtrl
            // adds them in.
            dt.Sort = _sIdxColName;

            GridCtrl.ItemsSource = dt;

            UObjFilterCtrl.FilterEvent += OnFilter;
            Facade.TransactMsg += OnTransactMsg;
            ViewCtrller.FieldUploadEvent += OnFieldUploadEvent;
            // The `as string` cast turns any non-string argument into null, and a null name clears
            // the filter in OnFilter.
            ViewCtrller.FilterEvent += name => OnFilter(name as string);
            InitGridCtrl();
        }

        private readonly DataTable _mUObjTable;

        /// <summary>
        /// True while InitGridCtrl rebuilds the table; field-change events that arrive during the
        /// rebuild are ignored.
        /// </summary>
        private bool _mIsRending;

        /// <summary>
        /// The last filter text, or null when no filter is set; it also decides which path
        /// OnFieldUploadEvent takes.
        /// </summary>
        private string _mFieldName;

        private void OnFieldUploadEvent()
        {
            if (_mIsRending)
                return;

            // With no filter, edited rows are pushed into UObjAdmin by UpdateUObj. With a filter,
            // only the field with that exact name is marked Uploading.
            if (_mFieldName == null)
                UpdateUObj();
            else
                UpdateGrid(UObjAdmin.GetFieldId(_mFieldName), OperateState.Uploading);
        }

        private enum OperateState
        {
            Downloading,
            DownloadFail,
            DownloadOk,

            Uploading,
            UploadFail,
            UploadOk,

            Modified,
        }

        /// <summary>
        /// The returned text is stored in the state column and compared as a string, so UpdateUObj
        /// depends on this mapping staying stable. Values outside the enum give "ERROR".
        /// </summary>
        private static string State2Str(OperateState s)
        {
            switch (s)
            {
                case OperateState.Downloading:
                    return "下载中";

                case OperateState.DownloadFail:
                    return "下载失败";

                case OperateState.DownloadOk:
                    return "下载成功";

                case OperateState.Uploading:
                    return "上传中";

                case OperateState.UploadFail:
                    return "上传失败";

                case OperateState.UploadOk:
                    return "上传成功";

                case OperateState.Modified:
                    return "数据已修改!";

                default:
                    return "ERROR";
            }
        }

        private void InitGridCtrl()
        {
            // The table is cleared before it is refilled, so every row starts again with the
            // initial not-downloaded text, and earlier state or edits are lost.
            _mUObjTable.Clear();
            _mIsRending = true;
            
            foreach (var uobj in Facade.UObjAdmin.Objs)
            {
                foreach (var item in uobj.Fields)
                {
                    var field = (UObjField)item;
                    var fName = _sNameSpaceMapper.MapUObjField(field.Name, out var apiPrefix);
                    // The alias is the object name, the prefix given by the mapper, a dot, then
                    // the mapped field name. OnFilter matches against it when IsSubMatch is set.
                    var fAlias = uobj.UObjName + apiPrefix + "." + fName;

                    _mUObjTable.Rows.Add(field.Id, field.Name, field.Value, fAlias,
                        field.Size, field.Offset, "未下载");
                }

                // InitGridCtrl runs again on each filter, so the handler is removed before it is
                // added to keep it from being subscribed twice.
                uobj.UObjFieldChangedEvent -= OnFieldUploadEvent;
                uobj.UObjFieldChangedEvent += OnFieldUploadEvent;
            }
            
            Render(Facade.UObjAdmin);

            _mIsRending = false;
        }

        private void Render(UObjAdmin admin)
        {
            //显示总个数
            UObjTotalText.Text = Facade.UObjAdmin.Fields.Count.ToString();

            ((DataView)GridCtrl.ItemsSource).Table.TableName = Current.Project.Name;
        }

        /// <summary>
        /// Only rows whose state text equals Modified's text are written back. A false result from
        /// SetValue shows the overflow warning, and the loop moves on to the next row.
        /// </summary>
        public void UpdateUObj()
        {
            foreach (var field in _mUObjTable.AsEnumerable())
            {
                if (field.Field<string>(_sStateColName) != State2Str(OperateState.Modified))
                    continue;

                if (UObjAdmin.SetValue(field.Field<uint>(_sIdxColName), field.Field<double>(_sValColName)))
                    continue;

                MessageBox.Show(@"数据长度过大，溢出！", @"上传数据", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // After the write-back, the fields picked by the current alarm-only and edit-only
            // flags are marked Uploading.
            UpdateGrid(UObjAdmin.GetFieldIds(UObjFilterCtrl.IsAlmOnly, UObjFilterCtrl.IsEditOnly), OperateState.Uploading);
        }

        #region 数据操作
        /// <summary>
        /// Rows are marked Downloading before the request starts; the completion notices in
        /// OnTransactMsg then replace that text.
        /// </summary>
        private void OnDownload_Click(object sender, RoutedEventArgs e)  //下载
        {
            // 通知更新界面
            UpdateGrid(Facade.UObjAdmin.Objs, OperateState.Downloading);

            // 更新服务属性数据
            Facade.Download();
        }

        /// <summary>
        /// Edits are pushed into UObjAdmin first, so Facade.Upload sends the edited values.
        /// </summary>
        private void OnUpload_Click(object sender, RoutedEventArgs e)  //上传
        {
            // 更新界面显示
            UpdateUObj();

            //更新服务属性数据
            Facade.Upload();
        }

        private void OnWatch_Click(object sender, RoutedEventArgs e)  //监视
        {
            Status sta;

            // When watching starts, all rows are marked Downloading and every field id is
            // registered with ViewCtrller. Unchecking only stops the watch.
            if (((ToggleButton)sender).IsChecked == true)
            {
                // 通知更新界面
                UpdateGrid(Facade.UObjAdmin.Objs, OperateState.Downloading);

                sta = Facade.RunWatch();
                ViewCtrller.Add(Facade.UObjAdmin.FieldIds.ToList());
            }
            else
            {
                sta = Facade.StopWatch();
            }

            // The dialog title depends on the button's new checked state, so it names the action
            // that failed, start or stop.
            if (sta != Status.Success)
                MessageBox.Show(sta.Msg, (((ToggleButton)sender).IsChecked == true ? @"开始" : @"停止") + @"监视");
        }

        private void OnSave_Click(object sender, RoutedEventArgs e)  //保存
        {
            // The upload already writes the aircraft's flash; this keeps its settings in a file.
            var dlg = new Microsoft.Win32.SaveFileDialog { Filter = "Xml|*.xml" };
            if (dlg.ShowDialog() == true)
                Facade.UObjAdmin.SaveSetting(dlg.FileName);
        }

        /// <summary>
        /// A finished get transaction marks its fields DownloadOk or DownloadFail, and a set transaction
        /// UploadOk or UploadFail. Other transaction types throw.
        /// </summary>
        private void OnTransactMsg(TransactBase sender)  // 事物执行结束通知
        {
            switch (sender)
            {
                case null:
                    break;

                case TransactReadField getTrans: // 读取命令
                {
                    // Dispatcher.Invoke runs the grid update on the control's UI thread and waits
                    // until it finishes.
                    Dispatcher.Invoke(() =>
                    {
                        // 更新界面显示
                        UpdateGrid(getTrans.FieldIds, getTrans.TransactSucc ? OperateState.DownloadOk : OperateState.DownloadFail);
                    });

                    break;
                }
                case Component.Transact.TransactSetField setTrans: // 设置命令
                {
                    Dispatcher.Invoke(() =>
                    {
                        // 更新界面显示
                        UpdateGrid(setTrans.FieldIds, setTrans.TransactSucc ? OperateState.UploadOk : OperateState.UploadFail);
                    });

                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(sender));
            }
        }
        #endregion

        #region 辅助函数
        /// <summary>
        /// Reads the id of the row that holds the grid's current cell, from the underlying DataRow
        /// rather than from the displayed cell.
        /// </summary>
        private uint FocusedFieldId => (uint)((DataRowView)GridCtrl.CurrentItem).Row[_sIdxColName];

        private double FocusedFieldVal => ((DataRowView)GridCtrl.CurrentItem).Row.Field<double>(_sValColName);

        /// <summary>
        /// Called on the UI thread, the inner Invoke calls run inline. Each object's fields go
        /// through the id-collection overload, so the progress counter grows by the object's field
        /// count.
        /// </summary>
        private void UpdateGrid(IEnumerable<UObjBase> uobjs, OperateState state)
        {
            Dispatcher.Invoke(() =>
            {
                foreach (var uobj in uobjs)
                {
                    UpdateGrid(uobj, state);
                }
            });
        }

        private void UpdateGrid(UObjBase uobj, OperateState state)
        {
            UpdateGrid(uobj.Fields.Select(field => (uint)field.Id).ToArray(), state);
        }

        /// <summary>
        /// Progress example: with 200 rows, a call for 50 ids sets the bar value to 0.25. After
        /// four such calls the counter reaches a field count of 200; the bar is set to its maximum
        /// and the counter goes back to 0.
        /// </summary>
        private void UpdateGrid(IReadOnlyCollection<uint> fieldId, OperateState state)
        {
            Dispatcher.Invoke(() =>
            {
                _mGridCtrlUpdateCount += fieldId.Count;
                PBarDown.Value = _mGridCtrlUpdateCount / (double)_mUObjTable.Rows.Count;

                var findRows = from field in _mUObjTable.AsEnumerable()
                               where fieldId.Contains<uint>(field.Field<uint>(_sIdxColName))
                               select field;

                foreach (var row in findRows)
                {
                    var fId = row.Field<uint>(_sIdxColName);
                    // For Uploading, Modified and UploadOk, only the state text changes and the
                    // cell keeps the value now shown.
                    if (state == OperateState.DownloadOk || state == OperateState.DownloadFail || state == OperateState.UploadFail)
                    {
                        // After a download or a failure, the cell shows the value held by UObjAdmin,
                        // and any edit is dropped.
                        row.SetField(_sValColName, UObjAdmin.GetValue(fId));
                        row.SetField(_sStateColName, State2Str(state));
                    }
                    else
                    {
                        row.SetField(_sStateColName, State2Str(state));
                    }
                }

                if (_mGridCtrlUpdateCount < Facade.UObjAdmin.Fields.Count)
                    return;

                PBarDown.Value = PBarDown.Maximum;
                _mGridCtrlUpdateCount = 0;
            });
        }

        /// <summary>
        /// Adds one to the shared progress counter. On a failure state it reloads the value from
        /// UObjAdmin; on DownloadOk, unlike the collection overload, the cell value stays as it is.
        /// </summary>
        private void UpdateGrid(uint fieldId, OperateState state)
        {
            Dispatcher.Invoke(() =>
            {
                ++_mGridCtrlUpdateCount;
                PBarDown.Value = _mGridCtrlUpdateCount / (double)_mUObjTable.Rows.Count;

                Facade.UObjAdmin.GetFieldById(fieldId, out var uobj);

                var findRows = _mUObjTable.AsEnumerable().Where(row => row.Field<uint>(_sIdxColName) == fieldId);

                foreach (var row in findRows)
                {
                    row.SetField(_sStateColName, State2Str(state));

                    if (state == OperateState.DownloadFail || state == OperateState.UploadFail)
                        row.SetField(_sValColName, UObjAdmin.GetValue(fieldId));
                }

                if (_mGridCtrlUpdateCount < Facade.UObjAdmin.Fields.Count)
                    return;

                PBarDown.Value = PBarDown.Maximum;
                _mGridCtrlUpdateCount = 0;
            });
        }

        private void OnGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // An edit is cancelled only when the field is found and is not editable; if the id
            // lookup fails, the edit goes ahead.
            if (UObjAdmin.GetFieldById(FocusedFieldId, out var field) && !field.IsEdit)
            {
                LogHelper.Log(LogHelper.LogType.Information, @"变量不可编辑!", @"编辑数据");
                e.Cancel = true;
            }
        }

        private void OnFilter(string name)
        {
            _mFieldName = name;
            var currentItem = GridCtrl.CurrentItem;

            // A null filter matches every row. Otherwise, matching is case-insensitive and uses
            // the alias when IsSubMatch is set, or the name when it is not; for example, "gps"
            // matches "GPS_Lat". Rows with a null alias or name never match.
            var fieldIds = (from field in _mUObjTable.AsEnumerable() where (
                                  _mFieldName == null || (
                                      UObjFilterCtrl.IsSubMatch ? field.Field<string>(_sAliasColName) : field.Field<string>(_sNameColName)
                                  )?.ToLower().Contains(_mFieldName?.ToLower() ?? "") == true)
                           select field.Field<uint>(_sIdxColName)).ToArray();

            // The field behind the grid's first row is passed to LimitFieldId together with the
            // matched ids.
            Facade.UObjAdmin.GetFieldById((uint)((DataRowView)GridCtrl.Items[0]).Row[_sIdxColName], out var fId);

            // 限制上传/下载范围
            Facade.UObjAdmin.LimitFieldId (fieldIds, fId);
            // The alarm-only and edit-only flags are stored in UObjAdmin, and UpdateUObj later
            // reads the same flags through GetFieldIds.
            Facade.UObjAdmin.SetFilterRule(UObjFilterCtrl.IsAlmOnly, UObjFilterCtrl.IsEditOnly);

            // 重新渲染数据列表
            InitGridCtrl();

            // The current item was taken before the rebuild, so the grid scrolls back to where the
            // user was.
            if (currentItem != null)
                GridCtrl.ScrollIntoView(currentItem);

            // The matched rows are marked Modified after the rebuild, so the next UpdateUObj
            // writes their values into UObjAdmin.
            UpdateGrid(fieldIds, OperateState.Modified);
        }
        #endregion
    }
}
