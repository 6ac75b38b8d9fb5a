/*
 * Shows servo calibration values (init, max, trim, min) in a data grid and moves them to and from
 * servo objects through read and write transactions. The control's Tag holds a parent control, and
 * Read and Write look up map lists under it to get the bound objects. A transaction is started on
 * Cmd.Uav only when Cmd.Enable is set. A finished read refills the grid from its servo objects,
 * and a write first copies the edited rows back into the objects. A 16-by-3 string table keeps a
 * status per row, updated by buttons, transaction callbacks and cell edits, and UpdateGrid joins
 * each row's three strings into the Status column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using Calibrator.Common;
using Component.UObj;
using HostShare.UAV.Usr;


namespace Calibrator
{
    /// <summary>
    /// RudCalibView.xaml
    /// </summary>
    public partial class RudCalibView : UserControl
    {
        /// <summary>
        ///     舵机配置结构.
        /// </summary>
        class ServoSetting
        {
            /// <summary>
            /// Backing fields for one grid row: Init, Max, Trim and Min come from a
            /// UObjServoSetting's Member and go back into it, No is the row's 1-based position in
            /// the object list, and Status is rebuilt from _mSettings.
            /// </summary>
            private string _no;
            private string _name;
            private ushort _init;
            private ushort _max;
            private ushort _trim;
            private ushort _min;
            private string _status;

            public string No
            {
                get
                {
                    return _no;
                }
                set
                {
                    _no = value;
                }
            }

            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            public ushort Init
            {
                get
                {
                    return _init;
                }
                set
                {
                    _init = value;
                }
            }

            public ushort Max
            {
                get
                {
                    return _max;
                }
                set
                {
                    _max = value;
                }
            }

            public ushort Trim
            {
                get
                {
                    return _trim;
                }
                set
                {
                    _trim = value;
                }
            }

            public ushort Min
            {
                get
                {
                    return _min;
                }
                set
                {
                    _min = value;
                }
            }

            public string Status
            {
                get
                {
                    return _status;
                }
                set
                {
                    _status = value;
                }
            }

        }

        /// <summary>
        /// Rows shown by the grid; the list is cleared and refilled in place, never reassigned, so
        /// the grid's ItemsSource keeps pointing at it.
        /// </summary>
        private List<ServoSetting> _mServoSettings;
        private List<UObjBase> _mUObjBases;
        /// <summary>
        /// Positions in _mUObjBases that Write sends; it is replaced from the calibrate map list on
        /// each Write and is also used by BtnRead to build _mUobjName.
        /// </summary>
        private List<int> _mListIndex;
        /// <summary>
        /// Object names built by BtnRead; a name's position here is the _mSettings row that the
        /// transaction callbacks update for it.
        /// </summary>
        private readonly List<string> _mUobjName;
        /// <summary>
        /// Three status strings per row for up to 16 rows, joined into a row's Status by
        /// UpdateGrid.
        /// </summary>
        private readonly string[,] _mSettings;

        
        public RudCalibView()
        {
            InitializeComponent();
            _mUobjName = new List<string>();
            _mSettings = new string[16, 3];
            _mListIndex = new List<int>();
            _mServoSettings = new List<ServoSetting>();
            DataGrid.ItemsSource = _mServoSettings;
        }

        /// <summary>
        ///     操作行为.
        /// </summary>
        enum OperateState
        {
            /// <summary>
            /// 下载失败
            /// </summary>
            DownloadFail,
            /// <summary>
            /// 下载成功
            /// </summary>
            DownloadOk,
            /// <summary>
            /// 上传失败
            /// </summary>
            UploadFail,
            /// <summary>
            /// 上传成功
            /// </summary>
            UploadOk,
            /// <summary>
            /// 修改
            /// </summary>
            Modified
        };

        /// <summary>
        ///     获取操作行为
        /// </summary>
        /// <param name="s">行为枚举</param>
        /// <returns>行为描述</returns>
        private static string State2Str(OperateState s)
        {
            // Any value outside the five listed cases throws ArgumentOutOfRangeException.
            switch (s)
            {
                case OperateState.DownloadOk: return "Download OK";
                case OperateState.DownloadFail: return "Download Fail";
                case OperateState.UploadOk: return "Upload OK";
                case OperateState.UploadFail: return "Upload Fail";
                case OperateState.Modified: return "Modified";
                default:
                    throw new ArgumentOutOfRangeException(nameof(s), s, null);
            }
        }

        /// <summary>
        ///    读取配置.
        /// </summary>
        /// <param name="ctr">控制器</param>
        private void Read(UserControl ctr)
        {
            var block = ctr.FindName("A_Read") as GroupBox;

            var tr = block?.FindName("maplist") as Transferred;

            if (tr == null)
                return;
            // The object list is stored even when Cmd.Enable is off, so the grid and Write use the
            // latest binding.
            _mUObjBases = tr.BindUobjs;
            if (!Cmd.Enable) return;
            var trans = Cmd.Uav.NewTransactReadUObj(_mUObjBases);
            trans.DoneMsg += OnReadUobjs;
            Cmd.Uav.BeginTransact(trans);
        }

        /// <summary>
        ///    写配置.
        /// </summary>
        /// <param name="ctr">控制器</param>
        private void Write(UserControl ctr)
        {
            var block = ctr.FindName("A_Calibrate") as GroupBox;

            var tr = block?.FindName("maplist") as Transferred;

            if (tr == null)
                return;

            // Set before the Cmd.Enable check, so BtnWriteAll still marks these rows when no
            // transaction is started.
            _mListIndex = tr.ListIBind;

            _mUObjBases = tr.BindUobjs;
            if (!Cmd.Enable) return;
            // The grid's values go into the objects before they are written.
            foreach (var row in _mServoSettings)
                if (_mUObjBases[int.Parse(row.No) - 1] is UObjServoSetting servo)
                    servo.Member = new UObjServoSetting.MemberVar { Init = row.Init, Max = row.Max, Trim = row.Trim, Min = row.Min };
            // Only the objects at the positions in _mListIndex are written, not the whole list.
            var trans = Cmd.Uav.NewTransactWriteUObj(_mListIndex.Select(i => _mUObjBases[i]), true);
            trans.DoneMsg += OnWriteUobjs;
            Cmd.Uav.BeginTransact(trans);
        }

        /// <summary>
        ///    写配置完成.
        /// </summary>
        /// <param name="sender">事务对象</param>
        private void OnWriteUobjs(TransactBase sender)
        {
            if (_mUobjName == null || _mSettings == null)
                return;

            // Objects whose name is not in _mUobjName are skipped; each match gives the _mSettings
            // row to mark.
            var index = ((TransactWriteUObj)sender).UObjs.Where(uobj => _mUobjName.Contains(uobj.UObjName))
                .Select(uobj => _mUobjName.IndexOf(uobj.UObjName)).ToList();

            string[] setting =  { DateTime.Now.ToString("MM-dd HH:mm:ss"), string.Format("Finish!\t\t{0}", DateTime.Now) };

            // These entries are stored only; they reach a row's Status the next time UpdateGrid
            // rebuilds it.
            foreach (var i in index)
            {
                _mSettings[i,0] = setting[0];
                _mSettings[i,1] = setting[1];
                _mSettings[i,2] = State2Str(OperateState.UploadOk);
            }
        }

        /// <summary>
        ///    读取配置.
        /// </summary>
        /// <param name="sender">事务对象</param>
        private void OnReadUobjs(TransactBase sender)
        {
            if (_mUobjName == null || _mSettings == null)
                return;

            // Gets the _mSettings rows to mark before the grid is refilled; the refill itself uses
            // every object in _mUObjBases.
            var index = ((TransactReadUObj)sender).UObjs.Where(uobj => _mUobjName.Contains(uobj.UObjName))
                .Select(uobj => _mUobjName.IndexOf(uobj.UObjName)).ToList();

            // The objects read show in the grid, one row each.
            Dispatcher.Invoke(() =>
            {
                _mServoSettings.Clear();
                // No is taken from the object's position in _mUObjBases before non-servo objects
                // are filtered out, so numbers can skip; Write uses No minus 1 to find the same
                // position again.
                _mServoSettings.AddRange(_mUObjBases.Select((uobj, i) => uobj is UObjServoSetting servo
                    ? new ServoSetting { No = $"{i + 1}", Name = uobj.UObjName, Init = servo.Member.Init, Max = servo.Member.Max, Trim = servo.Member.Trim, Min = servo.Member.Min }
                    : null).Where(row => row != null));
                // Needed because a plain list does not tell the grid that its contents changed.
                DataGrid.Items.Refresh();
            });

            var str = new []{DateTime.Now.ToString("yyyyMMdd_HHmm")};

            foreach (var i in index)
            {
                // Unlike UpdateGrid's Modified case, the second column gets a compact timestamp
                // instead of an empty string.
                _mSettings[i, 0] = State2Str(OperateState.Modified);
                _mSettings[i, 1] = str[0];
                _mSettings[i, 2] = string.Empty;
            }
        }

        /// <summary>
        /// 读按钮点击响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRead_OnClick(object sender, RoutedEventArgs e)
        {
            var ctr = this.Tag as UserControl;
            if (ctr == null)
                return;

            // The status below is set right after Read is called, whether or not a read was
            // started or has finished.
            Read(ctr);
            var listIndex = DataGrid.DataContext as List<int>;
            
            // This looks up maplist directly on the parent control, not inside the A_Read group
            // box used by Read.
            var tr = (this.Tag as UserControl)?.FindName("maplist") as Transferred;
            if (tr == null)
                return;

            _mUobjName.Clear();
            // Maps each position in _mListIndex to its ListL text and takes what is inside
            // full-width parentheses, e.g. "Rudder（RudA）" gives "RudA-Physical-UV6"; entries with
            // no such text are dropped, so later names move up a position.
            _mUobjName.AddRange(
            from i in _mListIndex
            select tr.ListL[i] into strIndex
            select Regex.Match(strIndex, "（([^）]*)）").Groups[1].Value
            into uobjName
            where !string.IsNullOrEmpty(uobjName)
            select $"{uobjName}-Physical-UV6");

            // Marks all 16 rows, not only the ones read; UpdateGrid then adds a timestamp for the
            // indexes in listIndex.
            for (var i = 0; i < _mSettings.GetLength(0); i++)
            {
                _mSettings[i, 0] = State2Str(OperateState.DownloadOk);
                _mSettings[i, 1] = @"Finish";
            }

            UpdateGrid(listIndex, OperateState.DownloadOk);
        }

        /// <summary>
        /// 写按钮点击响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnWrite_OnClick(object sender, RoutedEventArgs e)
        {

            var ctr = this.Tag as UserControl;

            if (ctr == null)
                return;
            Write(ctr);

            // Uses the grid's DataContext as the index list; if it is not a List<int>, UpdateGrid
            // gets null and does nothing.
            var listIndex = DataGrid.DataContext as List<int>;

            UpdateGrid(listIndex, OperateState.UploadOk);
        }

        /// <summary>
        /// 更新所有，响应点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnWriteAll_OnClick(object sender, RoutedEventArgs e)
        {
            var ctr = this.Tag as UserControl;

            if (ctr == null)
                return;

            Write(ctr);

            // Unlike BtnWrite, marks the positions that Write just sent.
            UpdateGrid(_mListIndex, OperateState.UploadOk);
        }

        /// <summary>
        /// 机位修改后响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancelled edits leave the status as it is; a committed edit marks every sent
            // position as Modified, not only the edited row.
            if (e.EditAction == DataGridEditAction.Commit)
                UpdateGrid(_mListIndex, OperateState.Modified);
        }

        /// <summary>
        /// 更新设置表
        /// </summary>
        /// <param name="index"></param>
        /// <param name="servoSetting"></param>
        private void UpdateGrid(int index, ServoSetting servoSetting)
        {
            // Rebuilds Status from scratch, so older text is lost; e.g. "Upload OK", a time and ""
            // give "Upload OK", two tabs, the time, two tabs.
            servoSetting.Status = _mSettings[index, 0];
            servoSetting.Status += "\t\t" + _mSettings[index, 1];
            servoSetting.Status += "\t\t" + _mSettings[index, 2];
        }


        /// <summary>
        /// 刷新舵机标定UI内容
        /// </summary>
        /// <param name="listIndex">列表索引</param>
        /// <param name="state">操作行为</param>
        private void UpdateGrid(IEnumerable<int> listIndex, OperateState state)
        {
            // A null list returns before the Status rebuild below, so no row changes.
            if (listIndex == null) return;
            foreach (var i in listIndex)
                switch (state)
                {
                    case OperateState.Modified:
                        _mSettings[i, 0] = State2Str(state);
                        _mSettings[i, 1] = string.Empty;
                        _mSettings[i, 2] = string.Empty;
                        break;
                    case OperateState.DownloadOk:
                    case OperateState.DownloadFail:
                    case OperateState.UploadOk:
                    case OperateState.UploadFail:
                        _mSettings[i, 0] = State2Str(state);
                        _mSettings[i, 1] = DateTime.Now.ToString("MM-dd HH:mm:ss");
                        _mSettings[i, 2] = string.Empty;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(state), state, null);
                }

            // Row i of the grid reads row i of _mSettings, so statuses are matched by grid
            // position, not by No.
            var count = _mServoSettings.Count();
            for (var i = 0; i < count; i++) UpdateGrid(i, _mServoSettings[i]);
        }
    }
}
