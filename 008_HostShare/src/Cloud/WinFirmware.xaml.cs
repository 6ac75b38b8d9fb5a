/*
 * Fetches firmware files for the rows of the firmware table, either one row or all of them. For
 * each row, Download reads a version record for the row's CPU model and builds a local file name
 * under Files\Firmware. It then downloads that file until its MD5 matches the server's, marks the
 * row, and reports on the window's thread. The download-all path runs on a background thread kept
 * in _mThread, which the closing handler aborts; the single-row button runs Download on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using NLog;

namespace HostShare.Cloud
{
    public partial class WinFirmware : MetroWindow
    {
        public DataTable DtFirmware;
        private Thread _mThread;
        public WinFirmware()
        {
            InitializeComponent();
        }
        #region 窗口事件

        private void BtnDownload_OnClick(object sender, RoutedEventArgs e)
        {
            // The row button's Tag is its DataRowView; Download takes a list of rows.
            Download(new[] { ((DataRowView)((Button)sender).Tag).Row });
        }

        private void BtnDownloadAll_OnClick(object sender, RoutedEventArgs e)
        {
            // The query is lazy, so the rows are read on the download thread, and read again when
            // Download filters them at the end.
            var drsDwn = from DataRow dr in DtFirmware.Rows select dr;
            _mThread = new Thread(Download) {IsBackground = true};
            _mThread.Start(drsDwn);
        }

        #endregion

        #region 公共过程
        
        /// <summary>
        /// Takes an IEnumerable&lt;DataRow&gt; as object so it can serve as a thread start routine;
        /// a failure on one row is logged and the loop moves on to the next row.
        /// </summary>
        private void Download(object drsDwn)
        {
            var isDwnCmp = false;
            var drs = (IEnumerable<DataRow>)drsDwn;
            foreach (var dr in drs)
            {
                var cli = new HttpClient { BaseAddress = new Uri("http://downloads.example:8420/apk") };
                var mod = dr["CPU-MODEL"].ToString();
                try
                {
                    var res = cli.GetAsync(GetSavePath(mod)).Result;
                    using (var inStm = res.Content.ReadAsStreamAsync().Result)
                    {
                        // The buffer is sized by the stream's Length, so the reply stream must
                        // report its length.
                        var bytes = new byte[(int)inStm.Length];
                        inStm.Read(bytes, 0, (int)inStm.Length);
                        var json = Encoding.UTF8.GetString(bytes);
                        var rst = JsonConvert.DeserializeObject<Version>(json);
                        var srvFil = $"{string.Format(GlobalConstant.ConstCldFil, mod)}.{rst.Ver}";
                        var md5 = dr["FILE-MD5"].ToString();
                        // Lowercased to match FileMd5's lowercase hex; the row's FILE-MD5 is
                        // compared as is, so the row value must also be lowercase for the skip
                        // below to happen.
                        var srvMd5 = rst.Md5.ToLower();
                        var filPath = GetFirmwarePath(srvFil);
                        var downCode = 200;
                        // ReSharper disable once AssignNullToNotNullAttribute
                        if (File.Exists(filPath) && FileMd5(filPath) == md5 && md5 == srvMd5)
                            continue;
                        // FileMd5 returns an empty string for a missing file, so a missing file is
                        // downloaded; the loop repeats every 5 seconds until the saved file hashes
                        // to the server MD5 or a request returns a status other than 200.
                        while (downCode == 200 && (FileMd5(filPath) != srvMd5))
                        {
                            var response = cli.GetAsync($"http://downloads.example:8420/apk/{mod}.{rst.Ver}").Result;
                            using (var stm = response.Content.ReadAsStreamAsync().Result)
                            {
                                downCode = (int)response.StatusCode;
                                if (downCode == 200)
                                {
                                    var sr = File.Create(filPath);
                                    stm.CopyTo(sr);
                                    sr.Close();
                                }
                            }

                            Thread.Sleep(5000);
                        }

                        // Only a file whose hash matches the server's marks the row; the model
                        // column takes the server's model when it differs.
                        if (File.Exists(filPath) && FileMd5(filPath) == srvMd5) dr["Is_Downloaded"] = "已下载"; 
                        if (mod != rst.Mode) dr["宿主机故障主机型号"] = rst.Mode;
                    }
                }
                catch (Exception exception)
                {
                    LogManager.GetCurrentClassLogger().Error(exception);
                }
            }

            // Set when any row carries the downloaded marker, including rows marked before this
            // run.
            foreach (var _ in drs.Where(dr => dr["Is_Downloaded"].ToString() == "已下载"))
                isDwnCmp = true;

            if (isDwnCmp)
                Dispatcher.Invoke(() => { MetroMessageBox.Show("当前飞控软件已下载完成。"); });

        }

        private static string GetFirmwarePath(string fileName)
        {
            var baseDir = Path.GetFullPath($"{Environment.CurrentDirectory}\\Files\\Firmware");
            var fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            // Rejects names that resolve outside the folder: a name like ..\x lands in Files\x,
            // and the exception thrown is logged by Download for that row.
            if (!fullPath.StartsWith(baseDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException($"Firmware file name '{fileName}' is outside the firmware folder.");
            return fullPath;
        }

        private static string GetSavePath(object model)
        {
            return Path.Combine(GlobalConstant.CldVerUrl, $"{model}.{GlobalConstant.ConstCldVerEx}");
        }

        /// <summary>
        /// Returns the lowercase hex MD5 of the file; if the file cannot be opened or read, it logs
        /// the error and returns an empty string.
        /// </summary>
        private static string FileMd5(object filePath)
        {
            try
            {
                var md5 = MD5.Create();
                using (var stream = new FileStream((string)filePath, FileMode.Open))
                {
                    var buffer = md5.ComputeHash(stream);
                    return ToHexString(buffer);
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
                return "";
            }
        }

        private static string ToHexString(byte[] bytes)
        {
            // Bytes 0xAB, 0x01 give "AB-01"; lowercasing and dropping the dashes gives "ab01".
            return BitConverter.ToString(bytes).ToLower().Replace("-", "");
        }
        #endregion

        #region 事件函数

        private void WinFirmware_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The opener hands the firmware rows in DtFirmware.
            DataGrid.ItemsSource = DtFirmware?.DefaultView;
        }

        private void WinFirmware_OnClosing(object sender, CancelEventArgs e)
        {
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (_mThread?.IsAlive == true)
                _mThread.Abort();
        }
        #endregion
    }
}
