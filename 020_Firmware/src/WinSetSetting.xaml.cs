/*
 * Loads a settings file into an editable grid, writes the admin's settings to the connected flight
 * controller, then reads them back to check them. Init builds the DataTable behind SettingDataGrid
 * and opens a link if one is already connected. BtnOpen_Click first builds _mExtSettings from the
 * admin's objects, and LoadSetting then uses it for each row's name, default and description.
 * BtnUpdate_Click asks for confirmation, and UploadSetting starts a "CS" transaction whose steps
 * OnTransSetMsg handles in turn: send the chunks, write the structure, read everything back, check
 * CRC16, compare values and upload again on a mismatch. A failed chunk instead starts an "RS" read
 * that OnTransGetMsg checks the same way, while OnTransExtMsg runs a switch-and-query sequence
 * that ends by listing sensor combination states.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Component.Comm;
using Component.GD32;
using Component.TPLinkNS;
using Component.UAV;
using Component.Share;
using Component.UObj;
using HostShare;
using HostShare.GUI;
using HostShare.Service;
using MahApps.Metro.Controls;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TextBox = System.Windows.Controls.TextBox;

namespace Firmware
{
    /// <summary>
    /// Interaction logic for WinSetSetting.xaml
    /// </summary>
    public partial class WinSetSetting : MetroWindow
    {
        /// <summary>
        /// The link every transaction runs on. CreateLink replaces it when a new device opens, and
        /// the chunk error path rebuilds its FC.
        /// </summary>
        private TPLink _mCurLink;
        /// <summary>
        /// Holds the setting objects: GetUObjList fills Objs from a file, and Setization packs them
        /// into ChunkSize, Offset and Data for sending.
        /// </summary>
        private UObjAdmin _mAdmin;

        /// <summary>
        /// The opened file's settings in file order. Chunk error reporting indexes this list by
        /// chunk index, and the read-back comparisons match it by UObjID.
        /// </summary>
        private List<UObjSetting> _mSettings;

        /// <summary>
        /// Field metadata, built on the first Open click and reused after that; it stays null until
        /// then, and LoadSetting needs it.
        /// </summary>
        private List<ExtSetting> _mExtSettings;

        /// <summary>
        /// Backs the grid. ID and Backup are hidden, and ID, Name, Type and Description are
        /// read-only, so only Default and Value can be edited.
        /// </summary>
        private DataTable _mUObjTable;
        /// <summary>
        /// IDs and raw (unscaled) values from the last LoadSetting, in table row order with the
        /// extra rows first.
        /// </summary>
        private List<uint> _mFieldIDs;
        private List<object> _mFieldVals;

        /// <summary>
        /// Object count at upload time. It sets the progress maximum and the number of 8-byte
        /// records parsed from read-back data.
        /// </summary>
        private int _mCount;

        public WinSetSetting()
        {
            InitializeComponent();

            // Runs after InitializeComponent because Init reaches into SettingDataGrid's columns.
            Init();
        }

        private void Init()
        {
            _mCurLink = TPLink.Instance;
            _mAdmin = UObjAdmin.Create();

            // A newly plugged device triggers CreateLink through this handler.
            _mCurLink.E_OnDevChanged += OnDevChangedEvent;

            _mUObjTable = new DataTable();
            _mUObjTable.Columns.Add("ID", typeof(int));
            _mUObjTable.Columns.Add("Name", typeof(string));
            _mUObjTable.Columns.Add("Type", typeof(string));
            _mUObjTable.Columns.Add("Default", typeof(object));
            _mUObjTable.Columns.Add("Value", typeof(object));
            _mUObjTable.Columns.Add("Description", typeof(string));
            _mUObjTable.Columns.Add("Backup", typeof(object));

            _mUObjTable.Columns["ID"].ReadOnly = true;
            _mUObjTable.Columns["Name"].ReadOnly = true;
            _mUObjTable.Columns["Type"].ReadOnly = true;
            _mUObjTable.Columns["Description"].ReadOnly = true;

            // The column indexes below follow the table's column order: 0 is ID, 3 Default, 4
            // Value and 6 Backup.
            SettingDataGrid.ItemsSource = _mUObjTable.DefaultView;

            SettingDataGrid.Columns[0].Visibility = Visibility.Collapsed;
            SettingDataGrid.Columns[6].Visibility = Visibility.Collapsed;

            SettingDataGrid.Columns[3].MaxWidth = 150;
            SettingDataGrid.Columns[4].MaxWidth = 150;

            LabInfo.Text = "";

            // A link is opened at startup only when the singleton already reports a connection;
            // otherwise the window waits for a device event.
            if (_mCurLink.IsConnect()) CreateLink(_mCurLink.GetCurLinkInfo());
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        #region Global Event Handle

        private void OnDevChangedEvent(string devName, bool isRemove)
        {
            // Removal events change nothing, so _mCurLink keeps pointing at the old link.
            if (!isRemove)
                CreateLink(devName);
        }

        #endregion

        /// <summary>
        /// Open Comm interface and create TPLink object
        /// </summary>
        /// <param name="selComm"></param>
        /// <returns></returns>
        private bool CreateLink(string selComm)
        {
            // While the current client is still working, the new device name is ignored and true
            // is returned without opening anything.
            if (_mCurLink != null && _mCurLink.Client.InWork) return true;
            // Otherwise a fresh TPLink over a serial adapter replaces the field, and the result is
            // whatever Open returns.
            _mCurLink = new TPLink(new ComAdapter(selComm));
            return _mCurLink.Open();
        }

        /// <summary>
        /// Rebuilds the table from a file. It adds rows for known fields the file lacks, then one
        /// row per file setting, scales most values and drops hidden rows among the first 16. Every
        /// UObjID in the file must appear in _mExtSettings, because the entry found for it is used
        /// without a null check.
        /// </summary>
        private void LoadSetting(string fileName)
        {
            DataRow row;

            List<uint> vFieldIDs = new List<uint>();
            List<object> vFieldVals = new List<object>();
            List<object> vTempVals = new List<object>();
            List<bool> vIsHide = new List<bool>();
            _mAdmin.GetUObjList(fileName);

            _mSettings = _mAdmin.Objs.Cast<UObjSetting>().ToList();

            _mUObjTable.Rows.Clear();

            // Fields known to the board but absent from the file get a row with value 0, so the
            // grid lists every known field; if the file has every ID, no rows are added here.
            foreach (var ext in _mExtSettings.Where(ext => _mSettings.All(a => a.UObjID != ext.Id)))
            {
                vFieldIDs.Add(ext.Id);
                vFieldVals.Add(0u);
                vTempVals.Add(0u);
                vIsHide.Add(false);

                row = _mUObjTable.NewRow();

                row["ID"] = ext.Id;
                row["Name"] = ext.Name;
                row["Type"] = "UInt32";
                row["Default"] = ext.Default;
                row["Value"] = 0u;
                row["Description"] = ext.Description;
                row["Backup"] = ext.Backup;

                _mUObjTable.Rows.Add(row);
            }

            foreach (var obj in _mSettings)
            {
                row = _mUObjTable.NewRow();
                var ext = _mExtSettings.Find(e => e.Id == obj.UObjID);

                vFieldIDs.Add(ext.Id);
                // The raw value is kept here and in vTempVals, while the row's Value may be
                // divided by 100 below.
                vFieldVals.Add(obj.Value);
                vTempVals.Add(obj.Value);

                row["ID"] = ext.Id;
                row["Name"] = ext.Name;
                row["Type"] = "UInt32";
                row["Default"] = ext.Default;
                row["Value"] = obj.Value;
                row["Description"] = ext.Description;
                row["Backup"] = ext.Backup;

                // vIsHide stays parallel to the table rows because both are appended in the same
                // order in both loops.
                vIsHide.Add(CompetitionUtil.IsNeedHide(obj.UObjID, obj.Value));

                _mUObjTable.Rows.Add(row);
            }

            // The extra rows added first come before the file's own.
            int extRows = _mUObjTable.Rows.Count - _mSettings.Count;
            // Example: with 20 extra rows and 1400 file rows, extRows is 20, so table row 671
            // gives k = 651 and keeps its raw value.
            for (int i = 0; i < _mUObjTable.Rows.Count; ++i)
            {
                // These positions count the file's rows only, after the extra rows added first.
                // Rows in these ranges keep their raw value.
                int k = i - extRows;
                if (k >= 651 && k <= 662 ||
                    k >= 766 && k <= 781 ||
                    k >= 950 && k <= 951 ||
                    k == 829 ||
                    k >= 975 && k <= 981 ||
                    k >= 1022 && k <= 1205 || 
                    k >= 1301 && k <= 1307 ||
                    k >= 1321 && k <= 1338 ||
                    k == 1399)
                {
                    _mUObjTable.Rows[i].AcceptChanges();
                    continue;
                }

                // Values whose text differs from the default are divided by 100, so a raw 1500
                // with default 1000 shows as 15.0; a value equal to its default stays raw.
                if (_mUObjTable.Rows[i]["Value"].ToString() != _mUObjTable.Rows[i]["Default"].ToString())
                {
                    _mUObjTable.Rows[i]["Value"] = Convert.ToUInt32(_mUObjTable.Rows[i]["Value"]) / 100.0;
                  }

                // Accepting each row makes the scaled value the row's original, so the grid does
                // not show it as modified.
                _mUObjTable.Rows[i].AcceptChanges();
            }

            // Only the first 16 rows are checked. They are all Unchanged after the loop above, so
            // Delete only marks them, and row indexes stay stable until AcceptChanges removes the
            // rows.
            for (int i = 0; i < 16 && i < vIsHide.Count; ++i)
            {
                if (vIsHide[i])
                {
                    _mUObjTable.Rows[i].Delete();
                }
            }

            _mUObjTable.AcceptChanges();

            _mFieldIDs = vFieldIDs;
            _mFieldVals = vFieldVals;
        }

        /// <summary>
        /// The board's settings: each field of up to 32 bits of the admin's setting objects, with
        /// what a new object holds as its default.
        /// </summary>
        private void LoadExtSettings()
        {
            // Only fields of up to 4 bytes are included. Default and Backup both start from the
            // field's current value, and Description holds the owning object's name.
            _mExtSettings = _mAdmin.Objs.SelectMany(o => o.Fields.Where(f => f.Size <= 4).Select(f => new ExtSetting
            {
                Id = f.Id, Name = f.Name, Default = f.Value, Description = o.UObjName, Backup = f.Value
            })).ToList();
        }

        /// <summary>
        /// OPEN .def or .lbin file
        /// </summary>
        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            // Built only on the first click, before a file is loaded; later opens reuse this list.
            if (_mExtSettings == null) LoadExtSettings();
            
            OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = "Default Files|*.def|Binary Files|*.lbin",
                Title = "Open File",
                Multiselect = false,
                ValidateNames = true,
            };

            // Cancelling the dialog leaves the table as it was.
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                LoadSetting(ofd.FileName);
            }
        }

        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The board's SN goes into the confirmation text, and the upload starts only when the
            // user presses OK.
            string sn = _mCurLink.SN;
            var title = "重写确认";

            string cm = $"确认写飞控吗 ？\r\nSn:{sn}\r\n写入全部参数，请慎重！";
    
            if (MessageBoxResult.OK
                  == MetroMessageBox.Show(this, cm, title, MessageBoxButton.OKCancel, 70))
            {
                UploadSetting();
            }
        }

        private void UploadSetting()
        {
            // Setization splits the packed objects by the link's ChunkSize; the later FmtData
            // calls send ChunkSize, Offset and Data from that result.
            int chunkSize = _mCurLink.GetIPInfo().Settings.ChunkSize;        
            _mAdmin.Setization(chunkSize);           
            // _mCount is the object count, not the chunk count; the progress bar and the read-back
            // parsing both use it.
            _mCount = _mAdmin.Objs.Count;
            PrgBar.Maximum = _mCount;

            // The "CS" transaction starts with 1u at index 0 and the object count as its tag, and
            // every step comes back to OnTransSetMsg.
            WinTransact.Create("CS", _mCurLink)
                .Append(0, 1u)
                .Tag(_mCount)
                .Reentry(0).SetMsg(OnTransSetMsg)
                .Start();
        }

        /// <summary>
        /// Update progress bar, display the setting items being written.
        /// After finish switch over to GetMsg to do a code verification.
        /// </summary>
        /// <param name="sender"></param>
        private void OnTransSetMsg(TransactBase sender)
        {
            // Called once per transaction step, with CurStep choosing the action. Reentered steps
            // report chunk progress, and plain steps move on: 0 to 2 send the chunks, 3 and 4
            // write the structure, 5 and 6 read back and verify, 13 handles errors, 7 reports
            // success and 77 a timeout.
            var t = (WinTransact) sender;
            byte retSt = sender.CurStatus.Code;
            switch (t.CurStep)
            {               
                #region Send setting option and fmt data
                case 0 when t.IsReentry:
                {
                    UInt16 chunkIndex = t.GetResult<UInt16>(0);
                    // The chunk index reported back must match tag 1; a mismatch goes to the error
                    // branch.
                    if (!t.TagEquals(1, chunkIndex))
                    {
                        goto case 13; //Operation Error
                    }                 
                    PrgTxt.Text = $"{chunkIndex}/{_mCount}";
                    PrgBar.Value = chunkIndex;
                    t.FinishReentry();
                    break;
                }
                case 0:                  
                    UInt32 UAVType = (UInt32) t.Values[0];
                    UInt32 SysOption = (UInt32) t.Values[1];
                    // Values[1] must equal 1 before anything is written; otherwise a warning asks
                    // for COMPET_SIM to be set to 1 in the Def file, and nothing is sent.
                    if (SysOption != 1u)
                    {
                        MessageBox.Show("数据写入失败！\r\n请将Def文件中COMPET_SIM设置为1。", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        LabInfo.Text = "数据写入失败！";
                        break;
                    }

                    // Sends the UAV type with the packed data, tagged with the object count and
                    // reentering at step 1.
                    t.FmtData(0, UAVType, _mAdmin.ChunkSize, _mAdmin.Offset, _mAdmin.Data)
                        .Tag(_mAdmin.Objs.Count)
                        .Reentry(1)
                        .SetMsg(OnTransSetMsg)
                        .Start();
                    break;
                #endregion
                #region Write data chunk and write status to flash chunk
                case 1:             
                    unchecked
                    {
                        // This assumes chunk index i matches _mSettings[i]; the locals here only
                        // feed the progress display.
                        UInt16 chunkIndex = t.GetCurIndex();
                        UInt32 UObjID = _mSettings[chunkIndex].UObjID;
                        var Value = _mSettings[chunkIndex].Value;
                        PrgTxt.Text = $"{chunkIndex}/{_mCount}";
                        PrgBar.Value = chunkIndex;
                    }

                    // On failure, the chunk's ID and value are shown and logged, the FC is rebuilt
                    // from the old one with the SN kept, and a silent "RS" read goes to
                    // OnTransGetMsg to check what the board holds.
                    if (retSt != (int) MsgStatus.MST_SUCCESS)
                    {
                        UInt16 chunkIndex = t.GetCurIndex();
                        UInt32 UObjID = _mSettings[chunkIndex].UObjID;
                        var Value = _mSettings[chunkIndex].Value;
                        LabInfo.Text = $"写入出错！\r\ndata:{UObjID}, {Value}";
                        CommandLogHelper.RecordTransactLog($"uobjid:{UObjID}, chunk:{chunkIndex}, value:{Value}", retSt);
                        var tempSn = _mCurLink.SN;
                        _mCurLink.FC = new TPLinkFC(_mCurLink.FC);
                        _mCurLink.SN = tempSn;
                        var transact = WinTransact.Create("RS", _mCurLink)
                            .Append(0, 0u)
                            .Reentry(0).SetMsg(OnTransGetMsg).Silent();
                        _mCurLink.FC.GetSett(transact);           
                        break;
                    }

                    t.Append(0, (UInt16)1).HitStop();
                    break;
                case 2:
                    UInt32 State, RetVal;
                    t.GetResult(0, out State, out RetVal);
                    // Any nonzero State goes to the error branch.
                    if (0u != State)
                    {
                        goto case 13; //Operation Error
                    }

                    t.FinishReentry();
                    break;
                #endregion

                #region Upload structure and reboot UAV
                case 3:
                    PrgTxt.Text = $"收尾写入{_mCount}协调";
                    // Step 3 puts 3 at index 3, and step 4 sends the data bound to section 3 with
                    // reentry 2.
                    t.Append(3, (UInt16) 3);
                    break;
                case 4:
                    t.FmtData(0, _mAdmin.ChunkSize, _mAdmin.Offset, _mAdmin.Data)
                        .BoundSection(3)
                        .Tag(_mAdmin.Objs.Count)
                        .Reentry(2)
                        .SetMsg(OnTransSetMsg)
                        .Start();
                    break;
                #endregion
                #region Read setting back and verify crc16
                case 5:
                    PrgTxt.Text = "";
                    LabInfo.Text = "正在下载参数...";
                    // Starts the read-back, tagged with the object count, with reentry 3.
                    t.Tag(_mCount).Reentry(3).SetMsg(OnTransSetMsg).Start();
                    break;
                case 6 when t.IsReentry:
                    unchecked
                    {
                        UInt16 chunkIndex = t.GetResult<UInt16>(0);
                        if (!t.TagEquals(1, chunkIndex)) { goto case 13; } //Operation Error
                        PrgTxt.Text = $"{chunkIndex}/{_mCount}";
                        PrgBar.Value = chunkIndex;
                    }

                    t.FinishReentry();
                    break;
                case 6:
                    var crc = CRC16.Calc(t.ByteRet, 0, t.ByteRet.Length);
                    // A CRC result of 0 counts as a pass; any other value shows a warning and goes
                    // to the error branch.
                    if (crc != 0)
                    {
                        MessageBox.Show("参数回传验证失败！\r\n飞控仍可使用。", "Update Done !", MessageBoxButton.OK, MessageBoxImage.Warning);
                        LabInfo.Text = "过程出错！";
                        goto case 13;
                    }
                    else
                    {
                        var buffer = t.ByteRet;
                        var curSett = _mSettings;
                        var newSett = new List<UObjSetting>();

                        lock (curSett)
                        {
                            // The buffer holds _mCount records of 8 bytes each: with 3 objects,
                            // records start at bytes 0, 8 and 16, so the buffer needs at least 24
                            // bytes.
                            for (int i = 0; i < _mCount; ++i)
                            {
                                var ms = new MemoryStream(buffer, i * 8, 8);
                                var obj = new UObjSetting(ms);
                                newSett.Add(obj);
                            }
                        }

                        // Each current setting is looked up by ID in the read-back data and
                        // compared by value. Settings missing from the read-back are skipped, and
                        // any difference starts a full upload again.
                        if ((from curObj in curSett
                            let objID = curObj.UObjID
                            select newSett.Find(newObj => newObj.UObjID == objID)
                            into newObj
                            where newObj != null
                            where curSett.Find(c => c.UObjID == newObj.UObjID).Value != newObj.Value
                            select newObj).Any())
                        {
                            LabInfo.Text = "参数不一致！\r\n正在重写...";
                            CommandLogHelper.RecordTransactLog($"参数不一致！寄包", (byte)MsgStatus.FC_FAILED);
                            UploadSetting();
                        }
                        else
                        {
                            PrgTxt.Text = "";
                            LabInfo.Text = "重写成功！";
                            CommandLogHelper.RecordTransactLog($"重写成功", (byte)MsgStatus.MST_SUCCESS);

                        }
                    }

                    break;
                #endregion

                #region Error Handle
                // Reached by goto from failed checks; it shows an error and logs FC_FAILED.
                case 13:
                    LabInfo.Text = "重写出错！";
                    CommandLogHelper.RecordTransactLog($"重写出错", (byte)MsgStatus.FC_FAILED);
                    break;
                // Step 7 logs success, and step 77 logs a timeout status.
                case 7:
                    LabInfo.Text = "重写成功！";
                    CommandLogHelper.RecordTransactLog($"重写成功", (byte)MsgStatus.MST_SUCCESS);
                    break;
                case 77:
                    LabInfo.Text = "重写超时！";
                    CommandLogHelper.RecordTransactLog($"重写超时", (byte)MsgStatus.TRANSACT_Timeout);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Handles the "RS" read started on a chunk failure or by OnTransExtMsg. Step 0 restarts
        /// the read with reentry 1, reentered step-1 progress is ignored, and step 1 checks CRC and
        /// values like step 6, uploading again on any mismatch.
        /// </summary>
        private void OnTransGetMsg(TransactBase sender)
        {
            WinTransact t = (WinTransact)sender;
            byte retSt = sender.CurStatus.Code;
            switch (t.CurStep)
            {
                case 0:
                    unchecked
                    {
                        var chunkCnt = t.GetResult<UInt32>(0);
                        // The restarted read is tagged with Values[1].
                        t.Tag(t.Values[1]).Reentry(1).SetMsg(OnTransGetMsg).Start();
                    }

                    break;
                case 1 when t.IsReentry:
                    break;
                case 1:
                    Byte[] buffer = t.ByteRet;
                    var crc = CRC16.Calc(buffer, 0, buffer.Length);

                    if (crc == 0)
                    {
                        var curSett = _mSettings;
                        var newSett = new List<UObjSetting>();

                        lock (_mAdmin)
                        {
                            // Parses the data the same way as step 6: _mCount records of 8 bytes,
                            // so the buffer needs at least _mCount × 8 bytes.
                            for (int i = 0; i < _mCount; ++i)
                            {
                                var ms = new MemoryStream(buffer, i * 8, 8);
                                var obj = new UObjSetting(ms);

                                newSett.Add(obj);
                            }
                        }

                        if (curSett
                            .Select(curObj => curObj.UObjID)
                            .Select(objID => newSett.Find(newObj => newObj.UObjID == objID))
                            .Where(newObj => newObj != null).Any(newObj =>
                                curSett.Find(c => c.UObjID == newObj.UObjID).Value != newObj.Value))
                        {
                            LabInfo.Text = "参数不一致！\r\n正在重写...";
                            UploadSetting();
                        }
                        else
                        {
                            PrgTxt.Text = "";
                            LabInfo.Text = "重写成功！";
                        }
                    }
                    else
                    {
                        // On a CRC failure a warning is shown before the error branch; this branch
                        // only sets text and logs nothing.
                        MessageBox.Show("参数回传验证失败！飞控仍可使用。", "Update Done !", MessageBoxButton.OK, MessageBoxImage.Warning);
                        LabInfo.Text = "过程出错！";
                        goto case 13;
                    }

                    break;
                #region Error Handle
                case 13:
                    LabInfo.Text = "重写参数出错！";
                    break;
                #endregion
            }
        }

        /// <summary>
        /// A mode switch and status query. Step 0 switches the board unless tag 1 equals 3, step 1
        /// reads the settings, step 2 checks the reply count and sends nine queries, and step 3
        /// shows the results.
        /// </summary>
        private void OnTransExtMsg(TransactBase sender)
        {
            var t = (WinTransact) sender;
            byte retSt = sender.CurStatus.Code;

            void ShowCombStates()
            {
                UInt32 combCount = (UInt32)t.Values[1];
                StringBuilder combState = new StringBuilder();
                string[] combList = { "GPS[", ")", "BARO[", "LASER[", "VISON[", "MAG[", "OPTFLOW[", "IESKF[" };
                for (int i = 0; i < 8; i++)
                {
                    bool bIsValid = (combCount & (1 << i)) != 0x00;
                    string state = t.GetResult<string>(2 + i);
                    combState.Append(bIsValid ? combList[i] + "OK" + combList[1] : combList[i] + "ERROR" + combList[1]);
                    if(i != 7)combState.Append("\r\n");
                }
                LabInfo.Text = $"{combState}";
            }

            switch (t.CurStep)
            {
                case 0:
                    // awake active mode
                    if (t.TagEquals(1, (byte) 3U))
                        goto case 1;
                    // Sends "SN" with the current tag as a 16-bit value, sets tag 1 to 0xFE, and
                    // then blocks the calling thread for 500 ms.
                    WinTransact.Create("SN", _mCurLink)
                        .Append(0, (UInt16) t.Tag())
                        .Tag(1, (UInt16) 0xFE)
                        .Reentry(0, 1).SetMsg(OnTransExtMsg)
                        .Start();
                    Thread.Sleep(500);
                    break;
                case 1:
                    _mCurLink.FC.GetSett(WinTransact.Create("RS", _mCurLink)
                        .Append(0, 0u)
                        .Tag(0)
                        .Reentry(0).SetMsg(OnTransGetMsg)
                        .Silent());
                    break;
                case 2:
                    UInt16 payCount = t.GetResult<UInt16>(0);
                    // Continuing needs a success status, a positive count and a count equal to tag
                    // 1; otherwise the user is told to switch manually.
                    if (retSt != (int) MsgStatus.MST_SUCCESS || payCount <= 0 || !t.TagEquals(1, payCount))
                    {
                        MessageBox.Show("无法切换到自动驾驶仪!\r\n请手动操作\r\nc flc sn fc<CR>...", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        LabInfo.Text = "切换失败！";
                        break;
                    }

                    // The nine queries go in one "STG" transaction, and their replies come back to
                    // step 3.
                    WinTransact.Create("STG", _mCurLink)
                        .Add(0, UAVCommand.BRD_SYS, "getSysComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getAppVer", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getGPSComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getBaroComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getLaserComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getVisonComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getMagComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_SYS, "getOptFlowComb", new Variant[0])
                        .Add(0, UAVCommand.BRD_MC, "getIESKFComb", new Variant[0])
                        .Reentry(0, 1).SetMsg(OnTransExtMsg)
                        .Start();
                    break;
                case 3:
                    UInt16 subPayCount = t.GetResult<UInt16>(0);
                    // The same status and count checks guard the results that ShowCombStates reads.
                    if (retSt != (int)MsgStatus.MST_SUCCESS || subPayCount <= 0 || !t.TagEquals(1, subPayCount))
                    {
                        MessageBox.Show(t.GetBrief(retSt), "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        LabInfo.Text = "串口通信出错！";
                        break;
                    }
                    ShowCombStates();
                    break;
            }
        }
    }
}
