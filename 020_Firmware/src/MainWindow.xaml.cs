using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using Component.Comm;
using Component.TPLinkNS;
using Component.Transact;
using Microsoft.Win32;
using HostShare;
using MessageBox = HostShare.Service.MessageBox;

namespace Firmware
{
    public partial class MainWindow : MetroWindow
    {
        TPLink _mLink;
        CommAdapter _mCommAdapter;
        Int64 _mImgSize;
        BinaryReader _mBinReader;

        readonly DispatcherTimer _mSndIapTmr;
        DateTime _mStartTs;
        UInt32 _mCrcVal;   // 校验
        ActionState _mState;  // 状态机
        Boolean _isInit;

        enum ActionState
        {
            Initialized,   // 擦除
            EnterMode,     // 进入IAP模式
            Erased,        // IAP模式已进入
            Downloading,   // 下载中
            Verify,        // 校验中
            None
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            DevMonitor.gDevChangedEvent += OnDevChangedEvent;
            // The timer is bound to the window dispatcher, so each Tick runs on the UI thread,
            // every 200 ms.
            _mSndIapTmr = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            _mSndIapTmr.Interval = TimeSpan.FromMilliseconds(200);
            _mSndIapTmr.Tick += OnSndIapTmrTick;
        }

        private void OnDevChangedEvent(String devName, bool isRemove)
        {
            // Device events may arrive off the UI thread, so the handler runs synchronously on the
            // window dispatcher before the adapter is touched.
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
            // IsChecked is nullable, so comparing it with true treats null as unchecked.
            if(CkAutoDetect.IsChecked == true)
            {
                var bs = DevMonitor.CheckDevices();
                // Only the first detected device is used. An empty result leaves the adapter
                // unchanged.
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
        }

        /* 在线升级 */
        private void BtnUpdateOnClick(object sender, RoutedEventArgs e)
        {
            BtnUpdate.IsEnabled = false;

            var mThread = new Thread(() =>
            {
                var filePath = Quicker.BaseDir + "G5018.img"; // 测试

                DecodeImage(filePath);  // 自解码，后续可制作时加密
                var uploadSuccess = (_mImgSize > 0);
                // Controls can only be changed on the dispatcher thread, so the progress reset and
                // the link steps are marshalled back.
                Dispatcher.Invoke(new Action(() =>
                {
                    PrgBar.Maximum = _mImgSize;
                    PrgBar.Minimum = 0;
                    PrgBar.Value = 0;
                    // The progress bar is reset even when the image is not usable.
                    if (!uploadSuccess) return;
                    if (CreateLink() == false) return;
                    EnterIapMode(); // 进入IAP模式
                }));
            })
            {
                // A background thread does not keep the process alive after the window closes.
                IsBackground = true
            };
            mThread.Start();
        }

        /* 创建链路实例 */
        private Boolean CreateLink()
        {
            return true;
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
            // Comparing with false sends a null state to the auto-detect branch.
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
            // The list is refreshed only in manual mode, so the auto-detected port is not
            // replaced.
            if (CkAutoDetect.IsChecked == false)
                InitComList();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (_mCommAdapter != null)
                _mCommAdapter.Close();
            // Stop the timer so no Tick fires after the window closes.
            _mSndIapTmr.Stop();
        }

        /* 设置相关参数 */
        private void BtnSetCfg_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDwnOnClick(object sender, RoutedEventArgs e)
        {
            var url = GetListUrl();
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            // The default save name is the info text up to its first dot.
            sfd.FileName = LabInfo.Text.Split('.')[0];
            sfd.Filter = "djiImg(*.img)|*.img|All files(*.*)|*.*";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (var wc = new WebClient())
                {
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
                        Trace.WriteLine(string.Format("{0}  {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ex.Message));
                        MessageBox.ShowOk("下载文件失败！", "Error");

                        // A failed download can leave a partial file. Removing it is best-effort,
                        // and errors are ignored.
                        try
                        {
                            if (File.Exists(sfd.FileName))
                            {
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

        private static string FileMd5(Stream stream)
        {
            var md5Str = "";
            try
            {
                // Read in 128 KiB chunks.
                int bufferSize = 131072;
                var buffer = new byte[bufferSize];

                var md5 = new MD5CryptoServiceProvider();

                int readLength = 0;

                while ((readLength = stream.Read(buffer, 0, bufferSize)) > 0)
                {
                    // Chunks are fed in file order, and the output buffer may be the input buffer
                    // itself.
                    md5.TransformBlock(buffer, 0, readLength, buffer, 0);
                }

                // An empty final block completes the hash so that Hash can be read.
                md5.TransformFinalBlock(buffer, 0, 0);

                // Any read or hash error is swallowed and leaves the result empty.
                md5Str = BitConverter.ToString(md5.Hash);

                Thread.Sleep(200);
            }
            catch (Exception)
            {
            }

            return md5Str;
        }

        private static string DecodeImage(string filePath)
        {
            try
            {
                string pipei = "(?<=/).*";
                Regex rg = new System.Text.RegularExpressions.Regex(pipei);
                FileStream fs = new FileStream(filePath, FileMode.Open);
                BinaryReader reader = new BinaryReader(fs);
                // The payload is the file length rounded down to an even count, minus the 512-byte
                // header. For a 10,001-byte file that is 10,000 - 512 = 9,488 bytes. A file
                // shorter than 512 bytes gives a negative size, the allocation throws, and the
                // method returns "".
                Byte[] payload = new Byte[Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Length % 2L) - 512];
                // Skip the 512-byte header so the payload starts at the first byte after it.
                reader.BaseStream.Seek(512L, SeekOrigin.Begin);
                int size = Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Length % 2L) - 512;
                for (uint i = 0; i < size; i++)
                { payload[i] = reader.ReadByte(); }
                // The file name is the last backslash-separated segment, and the directory is
                // rebuilt from the segments before it.
                string name = filePath.Split('\\')[filePath.Split('\\').Length - 1];
                string newFilePath = filePath.Split('\\')[0];
                for (int i = 1; i < filePath.Split('\\').Length - 1; i++)
                {
                    newFilePath = newFilePath + "\\" + filePath.Split('\\')[i];
                }
                fs.Close();
                // The source file is deleted here, so any failure after this point leaves only
                // what has been written since.
                File.Delete(filePath);
                // The regex keeps the text after the first '/' in the name. A name without '/' has
                // no match, indexing [0] throws, and the method returns "".
                fs = new FileStream(newFilePath + "\\" + rg.Matches(name)[0] + "_encrypted.bin", FileMode.Create);
                reader = new BinaryReader(fs);

                BinaryWriter writer = new BinaryWriter(fs);
                writer.Write(payload);  //写入这些字节
                fs.Close();
                fs.Dispose();
                writer.Dispose();

                FileStream md5Stream = new FileStream(newFilePath + "\\" + rg.Matches(name)[0] + "_encrypted.bin", FileMode.Open);
                string md5 = FileMd5(md5Stream);
                md5Stream.Close();
                md5Stream.Dispose();

                fs = new FileStream(filePath, FileMode.Create);
                writer = new BinaryWriter(fs);
                Byte[] output = new Byte[Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Length % 2L) + 512];
                reader.BaseStream.Seek(512L, SeekOrigin.Current);
                for (uint i = 0; i < Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Length % 2L) + 512; i++)
                { output[i] = reader.ReadByte(); }
                // BitConverter.ToString gives 47 characters for 16 hash bytes (hex pairs joined by
                // hyphens). Only the first 32 characters are copied, at offset 512.
                Array.Copy(Encoding.Default.GetBytes(md5), 0, output, 512, 32);
                writer.Write(output);  //写入这些字节
                fs.Close();
                fs.Dispose();
                writer.Dispose();
                md5Stream.Dispose();
                return filePath;

            }
            catch (System.Exception)
            {
                return "";
            }

        }
    }
}
