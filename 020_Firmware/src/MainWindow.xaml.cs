/*
 * Updates a flight controller's firmware over a serial link and reads its settings back into a
 * file. Device arrival and removal events from DevMonitor create or close the serial adapter, and
 * CreateLink wraps that adapter in a TPLink that every later action shares. An update first
 * decodes an image on a worker thread. Back on the UI thread it hands the link and a reader over
 * the decoded payload to an IapLoader, and a 200 ms timer then watches the loader until it reports
 * a result or stalls. A read-back sends a settings request whose reply is turned into records and
 * saved as an .lbin file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using Component.Comm;
using Component.TPLinkNS;
using Component.Transact;
using Component.UAV;
using Microsoft.Win32;
using HostShare;
using HostShare.Service;
using MessageBox = System.Windows.MessageBox;
using static Firmware.FirmwareImage;

namespace Firmware
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Link opened by CreateLink; it is reused while its client is still in work, so read-back,
        /// settings and update all go through the same link.
        /// </summary>
        TPLink _mLink;
        /// <summary>
        /// Adapter for the current serial device, replaced by InitComm and closed on device removal
        /// and on window closing.
        /// </summary>
        CommAdapter _mCommAdapter;
        /// <summary>
        /// Byte length of the decoded payload; it becomes the progress bar maximum, and the update
        /// starts only when it is above zero.
        /// </summary>
        Int64 _mImgSize;
        /// <summary>
        /// Opened by the update worker thread, read by the IapLoader, and closed by the timer tick
        /// when the update ends.
        /// </summary>
        BinaryReader _mBinReader;

        readonly DispatcherTimer _mSndIapTmr;
        /// <summary>
        /// Time of the last seen progress; the tick measures the 5 s stall limit from here.
        /// </summary>
        DateTime _mStartTs;
        UInt32 _mCrcVal;   // 校验
        /// <summary>
        /// Last loader state seen by the tick, compared with the current one to detect progress.
        /// </summary>
        ActionState _mState;  // 状态机
        Boolean _isInit;
        IapLoader _mIap;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Subscribing before the monitor is created keeps its first event from being missed.
            DevMonitor.gDevChangedEvent += OnDevChangedEvent;
            // The monitor raises gDevChangedEvent once it is registered with this window.
            new DevMonitor(this);
            // Tied to this window's Dispatcher, so the tick can touch controls without
            // marshalling.
            _mSndIapTmr = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            _mSndIapTmr.Interval = TimeSpan.FromMilliseconds(200);
            _mSndIapTmr.Tick += OnSndIapTmrTick;
        }

        private void OnDevChangedEvent(String devName, bool isRemove)
        {
            // Runs the handler synchronously on the UI thread because it reads and replaces
            // _mCommAdapter and may open a port. On removal the adapter is closed but its
            // reference is kept.
            Dispatcher.Invoke(new Action(() =>
            {
                if (isRemove)
                {
                    if (_mCommAdapter != null)
                        _mCommAdapter.Close();
                }
                else
                {
                    InitComm(devName);
                }
            }));
        }

        private void InitComm(String devName)
        {
            _mCommAdapter = new ComAdapter(devName);
        }

        private void OnSndIapTmrTick(object sender, EventArgs e)
        {
            // Each answer of the bootloader moves the state or the bytes sent on; 5 s without one
            // ends the update.
            if (_mIap.State != _mState || _mIap.Sent != (long)PrgBar.Value) _mStartTs = DateTime.Now;
            _mState = _mIap.State;
            PrgBar.Value = _mIap.Sent;
            // Result stays null while the loader runs. For example, if Sent stays at 4096 and the
            // state does not change for 5 s, the tick falls through and reports failure.
            if (_mIap.Result == null && (DateTime.Now - _mStartTs).TotalSeconds < 5) return;

            _mSndIapTmr.Stop();
            // The reader is closed only here, after the loader has finished with it.
            _mBinReader.Close();
            LabInfo.Text = _mIap.Result == true ? "升级成功！" : "升级失败！";
            // Re-enables the button that BtnUpdateOnClick disabled.
            BtnUpdate.IsEnabled = true;
        }

        /* 初始化串口列表 */
        private void InitComList()
        {
            var comPortAry = SerialPort.GetPortNames();
            CbxPortNum.Items.Clear();
            foreach (var comPortName in comPortAry)
            {
                CbxPortNum.Items.Add(comPortName);
            }
            if(CkAutoDetect.IsChecked == true)
            {
                // Only the first detected device is used; the loop breaks after it.
                var bs = DevMonitor.CheckDevices();
                foreach (var b in bs)
                {
                    InitComm(b);
                    break;
                }
            }
        }

        /* 回读参数配置 */
        private void BtnOpenOnClick(object sender, RoutedEventArgs e)
        {
            if (CreateLink() == false) return;
            LabInfo.Text = "正在回读...";
            // The reply arrives in OnReadBackMsg; Silent is applied to the request before it is
            // sent.
            _mLink.FC.GetSett(WinTransact.Create("RS", _mLink).SetMsg(OnReadBackMsg).Silent());
        }

        /* 回读参数存为.lbin文件 */
        private void OnReadBackMsg(TransactBase sender)
        {
            var t = (WinTransact) sender;
            // Re-entered callbacks are ignored, so the save dialog opens at most once per reply.
            if (t.IsReentry) return;
            // A non-success status and a null result from SettingRecords both count as a failed
            // read-back.
            var records = Equals(Status.Success, t.CurStatus) ? SettingRecords(t.ByteRet) : null;
            if (records == null)
            {
                LabInfo.Text = "回读失败！";
                return;
            }

            var sfd = new System.Windows.Forms.SaveFileDialog { Filter = "Binary Files|*.lbin" };
            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            File.WriteAllBytes(sfd.FileName, records);
            // Each record is 8 bytes, so a 96-byte result shows 12 parameters.
            LabInfo.Text = $"回读{records.Length / 8}个参数";
        }

        /* 在线升级 */
        private void BtnUpdateOnClick(object sender, RoutedEventArgs e)
        {
            BtnUpdate.IsEnabled = false;

            // Decoding and file opening run off the UI thread, and every control change goes back
            // through Dispatcher.Invoke.
            var mThread = new Thread(() =>
            {
                var filePath = Quicker.BaseDir + "G5018.img"; // 测试

                var binPath = DecodeImage(filePath);  // 自解码，后续可制作时加密
                // The decoded payload goes to the bootloader, and its size starts the update.
                if (binPath != "")
                {
                    _mBinReader = new BinaryReader(File.OpenRead(binPath));
                    _mImgSize = _mBinReader.BaseStream.Length;
                }
                var uploadSuccess = (_mImgSize > 0);
                Dispatcher.Invoke(new Action(() =>
                {
                    // The bar is reset before the size check, so it clears even when no payload is
                    // available.
                    PrgBar.Maximum = _mImgSize;
                    PrgBar.Minimum = 0;
                    PrgBar.Value = 0;
                    if (!uploadSuccess) return;
                    if (CreateLink() == false) return;
                    EnterIapMode(); // 进入IAP模式
                }));
            })
            {
                // As a background thread it does not keep the process alive after the window
                // closes.
                IsBackground = true
            };
            mThread.Start();
        }

        /* 创建链路实例 */
        private Boolean CreateLink()
        {
            if (_mLink != null && _mLink.Client.InWork) return true;
            // Without a detected device the port picked in the list is used.
            if (_mCommAdapter == null && CbxPortNum.SelectedItem != null) InitComm(CbxPortNum.SelectedItem.ToString());
            if (_mCommAdapter == null)
            {
                LabInfo.Text = "未找到飞控！";
                return false;
            }
            _mLink = new TPLink(_mCommAdapter);
            // The caller gets Open's result, and the new link replaces _mLink whether or not it
            // opened.
            return _mLink.Open();
        }

        /* 进入IAP模式 */
        private void EnterIapMode()
        {
            _mIap = new IapLoader(_mLink, _mBinReader);
            // The stall timer starts before the loader so the first tick measures from the update
            // start.
            _mStartTs = DateTime.Now;
            LabInfo.Text = "正在升级...";
            _mIap.Start();
            // The tick needs this starting state to tell real progress from none.
            _mState = _mIap.State;
            _mSndIapTmr.Start();
        }

        private void OnTlmReceived(TPLink lnk, LinkDef.TlmType tlmType)
        {
        }

        /* 更新遥测报文窗口 */
        private void UpdateTlmTxt(String lnkTlmTxt)
        {
        }

        /* 勾选自动检测 */
        private void CkAutoDetect_Click(object sender, RoutedEventArgs e)
        {
            // Unchecked means manual selection: the port and baud lists are enabled and refilled.
            if(CkAutoDetect.IsChecked == false)
            {
                CbxPortNum.IsEnabled = true;
                CbxBaudRate.IsEnabled = true;
                InitComList();
            }
            else
            {
                CbxPortNum.IsEnabled = false;
                CbxBaudRate.IsEnabled = false;
                // Auto-detect adopts only the first device that CheckDevices reports.
                var bs = DevMonitor.CheckDevices();
                foreach (var b in bs)
                {
                    InitComm(b);
                    break;
                }
            }
        }

        /* 点击打开时实时获取可用的串口 */
        private void CbxPortNum_OnDropDownOpened(object sender, EventArgs e)
        {
            // The list is refreshed on every open, so newly attached ports appear without a
            // restart.
            if (CkAutoDetect.IsChecked == false)
                InitComList();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (_mCommAdapter != null)
                _mCommAdapter.Close();
            // The timer is stopped so no tick runs against a closed adapter.
            _mSndIapTmr.Stop();
        }

        /* 设置相关参数 */
        private void BtnSetCfg_Click(object sender, RoutedEventArgs e)
        {
            // The editor works on the link to the flight controller (TPLink.Instance).
            if (CreateLink()) new WinSetSetting().Show();
        }

        private void BtnDwnOnClick(object sender, RoutedEventArgs e)
        {
            var url = GetListUrl();
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            // Suggests the status text up to its first dot as the file name, e.g. "abc.img"
            // becomes "abc".
            sfd.FileName = LabInfo.Text.Split('.')[0];
            sfd.Filter = "djiImg(*.img)|*.img|All files(*.*)|*.*";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (var wc = new WebClient())
                {
                    // The folder is the part of the chosen path before its last backslash, created
                    // when it does not exist.
                    if (!Directory.Exists(sfd.FileName.Substring(0, sfd.FileName.LastIndexOf("\\"))))
                    {
                        Directory.CreateDirectory(sfd.FileName.Substring(0, sfd.FileName.LastIndexOf("\\")));
                    }
                    try
                    {
                        wc.DownloadFile(url, sfd.FileName);
                    }
                    catch (Exception ex)
                    {
                        // Logs the time and error message before telling the user.
                        Trace.WriteLine(string.Format("{0}  {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ex.Message));
                        MessageBox.Show("下载文件失败！", "Error");

                        try
                        {
                            if (File.Exists(sfd.FileName))
                            {
                                // Removes any partial file; a failure to delete is ignored so the
                                // error dialog remains the only report.
                                File.Delete(sfd.FileName);
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        private static string GetListUrl()
        {
            return "";
        }
    }
}
