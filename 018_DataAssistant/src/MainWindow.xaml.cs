/*
 * Runs a WPF window that copies files from up to five removable drives into a new time-named
 * folder and repairs names on those drives. Connecting binds each removable drive letter to a slot
 * control, and two dictionaries hold those bindings under the same keys. Copying hands the root
 * folders of the ready drives to MediaCopy and starts a checking thread, CheckCopy. A second
 * thread, started on load, calls Refresh about every 100 ms. The mLinkButtonOn, mCheckNow and
 * mIsConnect flags decide what each loop does and when it ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Component.Share;
using HostShare.GUI;
using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace DataAssistant
{
    /// <summary>
    ///     MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Maps a drive letter, such as "E" from "E:\", to its drive. BtnConnectOnClick fills it
        /// together with mAnchorPointDriveUC, so both hold the same keys.
        /// </summary>
        private Dictionary<string, DriveInfo>   mAnchorPointDrive;
        /// <summary>
        /// Maps the same letters to the slot control that shows each drive.
        /// </summary>
        private Dictionary<string, DriveInfoUC> mAnchorPointDriveUC;

        /// <summary>
        /// Reports its messages through ShowMessage, which the constructor passes in.
        /// </summary>
        private readonly MediaCopy                   mMediaCopy;
        private Thread                               mCheckCopyThread;
        private Thread                               mCheckDrive;
        /// <summary>
        /// Keeps the CheckCopy loop running. It is cleared when the copy finishes or the window
        /// closes.
        /// </summary>
        private bool                                 mCheckNow;
        /// <summary>
        /// Keeps the GoCheckDriverConnect loop running until the window closes.
        /// </summary>
        private bool                                 mIsConnect;
        /// <summary>
        /// True after drives are bound. CheckCopy clears it, which makes Refresh skip its per-drive
        /// pass and take its button branch instead.
        /// </summary>
        private bool                                 mLinkButtonOn;
        /// <summary>
        /// Whether a copy is running. The copy button toggles on it, and StopCopy only acts while
        /// it is set.
        /// </summary>
        private bool                                 mIsCopying;
        public  MainWindow()
        {
            InitializeComponent();
            mAnchorPointDrive   = new Dictionary<string, DriveInfo>();
            mAnchorPointDriveUC = new Dictionary<string, DriveInfoUC>();
            mMediaCopy          = new MediaCopy(ShowMessage);
        }
        private void MetroWindowLoaded(object sender, RoutedEventArgs e)
        {
            ShowMessage("資訊 : APP 啟動完成...");
            // The save folder of the last run comes back from Setting.xml.
            if (!string.IsNullOrEmpty(DASetting.LastFilePath)) TextSavePath.Text = DASetting.LastFilePath;
            // Created here but not started. BtnCopyOnClick replaces it with a started thread, and
            // until then IsAlive in MetroWindowClosing is false.
            mCheckCopyThread = new Thread(CheckCopy);
            mCheckDrive      = new Thread(GoCheckDriverConnect);
            // Set before the drive thread starts, since GoCheckDriverConnect exits at once when it
            // is false.
            mIsConnect       = true;
            // Binds drives at start-up as if Connect were pressed. If the save folder can't be
            // created, the rethrown exception leaves this handler before the drive thread starts.
            BtnConnectOnClick(sender, e);
            mCheckNow   = true;
            mCheckDrive.Start();
        }
        private void MetroWindowClosing(object sender, CancelEventArgs e)
        {
            // Clearing both loop flags lets CheckCopy and GoCheckDriverConnect end on their next
            // pass. Abort below then ends any that are still running.
            mCheckNow         = false;
            mIsConnect        = false;
            mMediaCopy.Stop();
            // A thread that has ended or never started is left alone.
            if (mCheckCopyThread.IsAlive) mCheckCopyThread.Abort();
            if (mCheckDrive.IsAlive) mCheckDrive.Abort();
        }
        // #################################################################### Button

        private void BtnConnectOnClick(object sender, RoutedEventArgs e)
        {
            string target = TextSavePath.Text;
            // Creates the save folder when it is missing. On failure the message is shown and the
            // exception is rethrown to the caller.
            if (!Directory.Exists(target))
            {
                try
                {
                    Directory.CreateDirectory(target);
                }
                catch (Exception exception)
                {
                    ShowMessage($"錯誤 : 複製資料路徑有誤\n{exception.Message}");
                    throw;
                }
            }
            // The removable drives are bound to the five slots in drive order; drives beyond
            // them are left out.
            mAnchorPointDrive.Clear();
            mAnchorPointDriveUC.Clear();
            DriveInfoUC[] slots = { DirverA, DirverB, DirverC, DirverD, DirverE };
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable).Take(slots.Length))
            {
                // The key is the first character of the root name, so "F:\" gives "F". Drive
                // letters are unique, so Add never meets a duplicate key.
                string letter = drive.Name.Substring(0, 1);
                mAnchorPointDrive.Add(letter, drive);
                // The slot index is the number of drives bound before this one, so the first drive
                // gets DirverA, the second DirverB, and so on.
                mAnchorPointDriveUC.Add(letter, slots[mAnchorPointDriveUC.Count]);
            }
            for (int i = 0; i < slots.Length; i++)
            {
                // Slots past the bound drives get a null Drive. With two drives, DirverC to
                // DirverE get null.
                slots[i].Drive = mAnchorPointDrive.Keys.ElementAtOrDefault(i);
                slots[i].Default();
            }
            // Turns on Refresh's per-drive pass on the drive thread.
            mLinkButtonOn = true;
        }
        /// <summary>
        /// Picks the save folder on a drive (its Data folder) in the drive picker.
        /// </summary>
        private void TextSavePathOnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var form = new DiskSelectForm { Owner = this };
            // Only the first entry of DirDisk is used. A cancelled dialog leaves the text as it
            // was.
            if (form.ShowDialog() == true) TextSavePath.Text = form.DirDisk[0];
        }
        private void BtnDisConnectOnClick(object sender, RoutedEventArgs e)
        {
            DriverDisConnect();
        }
        private void BtnCopyOnClick(object sender, RoutedEventArgs e)
        {
            string oldTargetDir = TextSavePath.Text;
            // An empty path returns with no message, while a missing folder shows an error box.
            if (string.IsNullOrEmpty(oldTargetDir)) return;
            if (!Directory.Exists(oldTargetDir))
            {
                MessageBox.Show("檔案儲存路徑有誤!", "錯誤啦@#&@!", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // A second click while copying stops the copy and resets the button text instead of
            // starting again.
            if (mIsCopying)
            {
                StopCopy();
                mIsCopying = false;
                BtnCopy.Content = "開始複製";
                return;
            }
            // Stored before the folder is made, so the path is kept even if creating the folder
            // then fails.
            DASetting.LastFilePath = oldTargetDir;
            // The folder name holds the time as a two-digit year, month and day, then
            // hours-minutes-seconds. Two starts within one second give the same name, which the
            // check below rejects.
            string savePath = Path.Combine(oldTargetDir, $"資料專拿_{DateTime.Now:yyMMdd HH-mm-ss}");
            try
            {
                if (Directory.Exists(savePath))
                {
                    MessageBox.Show("已經有同樣時間命名的資料夾!", "錯誤啦@#&@!", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                Directory.CreateDirectory(savePath);
            }
            catch (Exception exception)
            {
                ShowMessage("錯誤 : 產生資料夾失敗...");
                ZDebug.Print(exception);
                return;
            }
            // Only drives ready at this moment are copied. Each is passed as its letter mapped to
            // its root path, such as "F" to "F:\".
            mMediaCopy.Start(mAnchorPointDrive.Where(item => item.Value.IsReady)
                .ToDictionary(item => item.Key, item => item.Value.RootDirectory.FullName), savePath);
            // mCheckNow must be true before the thread starts, or CheckCopy would skip its loop. A
            // fresh Thread is built each time because a thread object can't be started twice.
            mCheckNow        = true;
            mCheckCopyThread = new Thread(CheckCopy);
            mCheckCopyThread.Start();
            mIsCopying      = true;
            BtnCopy.Content = "停止複製";
        }
        private void BtnRepairOnClick(object sender, RoutedEventArgs e)
        {
            // Stops any copy and marks the slots offline before any file is touched.
            DriverDisConnect();
            SearchOption searchOption;
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog
            {
                Description         = "選取資料夾",
                ShowNewFolderButton = true,
                SelectedPath        = Directory.GetCurrentDirectory()
            };
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // OK searches subfolders too, while Cancel searches only the chosen folder.
                if (MessageBox.Show("是否包含子目錄?", "診斷提醒", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    searchOption = SearchOption.AllDirectories;
                else searchOption = SearchOption.TopDirectoryOnly;
                DiskRepair.DeleteRe(new List<string> { folderDialog.SelectedPath }, ShowMessage, searchOption);
            }

            // Runs whether or not a folder was chosen, returning every bound slot to its default
            // look.
            SetDriverDefault();
        }
        private void BtnRepairDiskOnClick(object sender, RoutedEventArgs e)
        {
            DriverDisConnect();
            string[] driveList = Directory.GetLogicalDrives();
            string   repairDisk;
            List<string> dirDisk = new List<string>();
            foreach (string drive in driveList)
            {
                DriveInfo info = new DriveInfo(drive);
                // Only removable drives reach the Add below. Every other type, including unknown
                // ones, falls to continue and is skipped.
                switch (info.DriveType)
                {
                    case DriveType.Removable:     break;
                    case DriveType.Fixed:         continue;
                    case DriveType.Network:       continue;
                    case DriveType.CDRom:         continue;
                    case DriveType.Ram:           continue;
                    case DriveType.Unknown:       continue;
                    case DriveType.NoRootDirectory:
                    default:                      continue;
                }
                dirDisk.Add(drive);
            }
            
            // Lists the drives one per line for the status text, such as "E:\" and "F:\", each
            // followed by a newline.
            var dirString = dirDisk.Aggregate("", (current, dir) => current + $"{dir}\n");
            ShowMessage($"資訊 : 開始磁碟偵錯\n磁碟 : {dirString}...");
            bool canDisk = true;
            // The same question box as in BtnRepairOnClick. Here its answer only decides whether
            // anything runs: OK runs the scan and, if needed, the repair, and any other answer
            // skips to SetDriverDefault.
            if (MessageBox.Show("是否包含子目錄?", "診斷提醒", MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
                MessageBoxResult.OK)
            {
                //*************************************************************************************** Scan Disk
                int okDiskCount   = 0;
                ShowStatus(0.0, Visibility.Visible);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The buttons stay disabled through the scan. They are enabled again when all
                    // drives pass, or after each drive's repair.
                    BtnConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = BtnDisConnect.IsEnabled = false;
                });
                foreach (string diskDir in dirDisk)
                {
                    repairDisk = diskDir;
                    ShowMessage($"資訊 : 開始掃描磁碟...\n磁碟 : {repairDisk}...");
                    // A drive that fails MyDirInfo.Scan clears canDisk, and okDiskCount counts
                    // only the drives that passed.
                    if (!MyDirInfo.Scan(repairDisk))
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MessageBox.Show(
                                $"診斷 {repairDisk} 磁區掃描失敗，放棄 {repairDisk} 磁區偵錯修復!!",
                                "偵錯提醒",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                            ShowMessage($"錯誤 : 放棄 {repairDisk} 磁區偵錯修復...");
                        });
                        canDisk = false;
                        continue;
                    }
                    okDiskCount++;
                }
                if (canDisk)
                {
                    ShowMessage("確認 : 磁碟完整無誤...");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BtnConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = BtnDisConnect.IsEnabled = true;
                    });
                    // Returns early, so SetDriverDefault at the end isn't reached on this path.
                    return;
                }
                else
                {
                       //*************************************************************************************** repair Disk
                    double val       = 0.1;
                    // The bar value starts at 0.1, shown as 10, or at 1.0 when no drive passed the
                    // scan.
                    if (okDiskCount == 0) val = 1.0;
                    // With no drive scanned OK, one drive's share is the whole bar.
                    double oneDiskValue = 1.0 / Math.Max(okDiskCount, 1);
                    // Every listed drive is repaired here, including the ones that failed the
                    // scan.
                    foreach (string diskDir in dirDisk)
                    {
                        repairDisk       = diskDir;
                        ShowMessage($"資訊 : 開始掃描檔案系統...\n檔案系統 : {repairDisk}...");
                        DirectoryInfo   startFileSystem = new DirectoryInfo(repairDisk);
                        // Files and folders are listed once, before any rename, and the loops
                        // below work on these lists.
                        FileInfo[]      startFiles      = startFileSystem.GetFiles("*.*", SearchOption.AllDirectories);
                        DirectoryInfo[] startDirs       = startFileSystem.GetDirectories("*.*", SearchOption.AllDirectories);
                        // Runs DiskRepair.DeleteRe on all listed drives, then on the direct
                        // subfolders of each folder found.
                        DiskRepair.DeleteRe(dirDisk, ShowMessage);
                        foreach (DirectoryInfo info in startDirs) DiskRepair.DeleteRe(info.GetDirectories().Select(item => item.FullName).ToList(), ShowMessage);
                        ShowMessage($"資訊 : 開始修正檔案系統...\n檔案系統 : {repairDisk}...");
                        // Each file and each folder adds this step to val. With 200 files on one
                        // of two passing drives, 1.0 / 200 / 2 gives 0.0025, which is 0.25 on the
                        // bar.
                        double check = 1.0 / Math.Max(startFiles.Length, 1) / Math.Max(okDiskCount, 1);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            PBarStatus.Value = 0.0;
                        });

                        foreach (FileInfo file in startFiles)
                        {
                            val   += check;

                            Application.Current.Dispatcher.Invoke(() => { PBarStatus.Value = val * 100.0; });
                            // Each item waits 100 ms on top of its own work.
                            Thread.Sleep(100);
                            // Only names whose Extension is empty yet that contain a dot get past
                            // here, which means names ending in a dot, such as " photo.".
                            if (file.Extension != "" || file.Name.IndexOf('.') < 0) continue;
                            // Trim removes the leading space and any other whitespace at either
                            // end, so " photo." becomes "photo.".
                            if (file.Name.Substring(0, 1) == " ")
                            {
                                ShowMessage($"修正 : {file.Name} -> {file.Name.Trim()}...");
                                string fn = $@"{file.DirectoryName}\{file.Name}";
                                string nn = $@"{file.DirectoryName}\{file.Name.Trim()}";
                                // When the trimmed name is taken, nothing is renamed. Instead
                                // this file with the broken name is deleted.
                                if (File.Exists(nn))
                                {
                                    //******************* delete
                                    file.Delete();
                                }
                                else File.Move(fn, nn);
                            }
                        }
                        foreach (DirectoryInfo dir in startDirs)
                        {
                            val   += check;

                            Application.Current.Dispatcher.Invoke(() => { PBarStatus.Value = val * 100.0; });
                            Thread.Sleep(100);
                            // Folders follow the same rule as files but without the dot test, so
                            // any folder name that starts with a space is trimmed.
                            if (dir.Name.Substring(0, 1) == " ")
                            {
                                ShowMessage($"修正 : {dir.Name} -> {dir.Name.Trim()}...");
                                string fn = $@"{dir.Parent?.FullName}\{dir.Name}";
                                string nn = $@"{dir.Parent?.FullName}\{dir.Name.Trim()}";
                                // When the trimmed folder already exists, the space-led folder and
                                // all its contents are deleted rather than merged.
                                if (Directory.Exists(nn))
                                {
                                    dir.Delete(true);
                                }
                                else Directory.Move(fn, nn);
                            }
                        }
                        // DeleteRe runs again on all listed drives after the renames.
                        DiskRepair.DeleteRe(dirDisk, ShowMessage);
                        ShowMessage($"確認 : 修復完成 {repairDisk}...");
                        // val and the bar are reset for the next drive. The bar is set to one
                        // drive's share, which is 0.5 with two passing drives.
                        val       = 0.1;
                        oneDiskValue = 1.0 / Math.Max(okDiskCount, 1);
                        ShowStatus(oneDiskValue, Visibility.Visible);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The buttons are enabled again after each drive's repair.
                            BtnConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = BtnDisConnect.IsEnabled = true;
                        });
                    }
                }
            }
            SetDriverDefault();
        }
        private void BtnPhotoFilesOnClick(object sender, RoutedEventArgs e)
        {
            // Opening a folder path through Process.Start shows that folder in the shell's file
            // browser.
            Process.Start(TextSavePath.Text);
        }
        private void GoCheckDriverConnect()
        {
            // Runs on mCheckDrive. Each Refresh call ends with a 100 ms sleep, so drives are
            // polled about ten times a second until mIsConnect is cleared.
            while (mIsConnect)
            {
                Refresh();
            }
        }
        private void CheckCopy()
        {
            // Clearing mLinkButtonOn stops Refresh's per-drive pass while the copy runs. A Connect
            // click sets it again.
            mLinkButtonOn      = false;
            while (mCheckNow)
            {
                double num             = 0;
                int    connectNum      = 0;
                foreach (KeyValuePair<string, DriveInfo> item in mAnchorPointDrive)
                {
                    // Drives that are not ready are neither shown nor counted.
                    if (!item.Value.IsReady) continue;
                    int copied = mMediaCopy.CopiedCount(item.Key);
                    foreach (KeyValuePair<string, DriveInfoUC> uc in mAnchorPointDriveUC)
                        if (uc.Key == item.Key)
                        {
                            // A partial copy shows the in-progress image and a full one shows the
                            // done image. A drive with nothing copied yet keeps its current image.
                            if      (copied != 0 && copied < mMediaCopy.FileCount(item.Key)) uc.Value.connectedOn.Source = $"/path/地碟任務進行中.png";
                            else if (copied != 0 && copied == mMediaCopy.FileCount(item.Key)) uc.Value.connectedOn.Source = $"/path/地碟任務完成.png";
                        }
                    // connectNum counts the ready drives and decides below whether copy and repair
                    // stay enabled.
                    connectNum++;
                }
                // The share of the files done on all drives, 1.0 once every file is copied.
                num = mMediaCopy.Progress;
                // Progress is a double, so it is compared to 1 within 0.0001 rather than with ==.
                if (Math.Abs(num - 1) < 0.0001)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show("已完成檔案複製囉!!", "任務完成", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                        mCheckNow = false;
                        // When a copy is marked running, StopCopy stops MediaCopy and aborts this
                        // checking thread itself. Clearing mCheckNow first also ends the loop when
                        // no copy was marked running.
                        StopCopy();
                        BtnCopy.Content = "開始複製";
                    });
                }

                // This method clears mLinkButtonOn on entry, so this branch runs on each pass
                // unless Connect was pressed meanwhile. With no ready drive, copy and both repair
                // buttons are disabled.
                if (!mLinkButtonOn || connectNum == 0)
                {
                    mLinkButtonOn = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BtnConnect.IsEnabled    = BtnDisConnect.IsEnabled = true;
                        BtnCopy.IsEnabled       = BtnRepair.IsEnabled     = BtnRepairDisk.IsEnabled = (connectNum > 0);
                    });
                }
                Thread.Sleep(100);
            }
        }
        private void StopCopy()
        {
            // Only acts while a copy is marked running, so a second call does nothing.
            if (mIsCopying)
            {
                mMediaCopy.Stop();
                mIsCopying = false;
                // The aborted thread is the copy-check thread started in BtnCopyOnClick.
                mCheckCopyThread.Abort();
            }
        }
        #region " interface "


        private void ShowStatus(double pbValue, Visibility showPb = Visibility.Visible)
        {
            // Runs on the UI thread through the dispatcher so it can be called from worker
            // threads. The caller then waits 10 ms.
            Application.Current.Dispatcher.Invoke(()=>
            {
                PBarStatus.Visibility = showPb;
                PBarStatus.Value      = pbValue;
            });
            Thread.Sleep(10);
        }
        private void ShowMessage(string text)
        {
            Application.Current.Dispatcher.Invoke(()=>{ LabStatus.Text = text; });
            // Messages containing the error marker used by this file's error texts hold the
            // calling thread for 2 seconds. Other messages wait 10 ms, and a null text also waits
            // 10 ms.
            Thread.Sleep(text != null && text.Contains("錯誤") ? 2000 : 10 );
        }
        private void SetDriverDefault()
        {
            // Only bound slots are reset, unlike BtnConnectOnClick, which resets all five.
            foreach (KeyValuePair<string, DriveInfoUC> item in mAnchorPointDriveUC) item.Value.Default();
        }
        private void DriverDisConnect()
        {
            if (mIsCopying)
            {
                StopCopy();
                mIsCopying = false;
                BtnCopy.Content = "開始複製";
                // Pauses briefly after stopping, before the slots are marked offline.
                Thread.Sleep(100);
            }

            // mLinkButtonOn is left as it is, so Refresh keeps updating these slots on its next
            // passes.
            foreach (KeyValuePair<string, DriveInfoUC> item in mAnchorPointDriveUC) item.Value.OffLink();

            BtnConnect.IsEnabled = true;
            // Leaves only Connect enabled.
            BtnDisConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled=BtnPhotoFiles.IsEnabled = false;
        }
        private void Refresh()
        {
            int connectNum = 0;
            // Skipped while mLinkButtonOn is false, which leaves connectNum at 0.
            if (mLinkButtonOn)
            {
                foreach (KeyValuePair<string, DriveInfo> item in mAnchorPointDrive)
                {
                    foreach (KeyValuePair<string, DriveInfoUC> uc in mAnchorPointDriveUC)
                        if (uc.Key == item.Key)
                        {
                            switch (item.Value.IsReady)
                            {
                                case true:
                                {
                                    // The used share: 48 GB used of 64 GB shows 75.
                                    uc.Value.Lab.Content = (item.Value.TotalSize - item.Value.TotalFreeSpace) * 1.0 / item.Value.TotalSize * 100.0;
                                    uc.Value.connectedOn.Source = $"/path/地碟任務執行完成.png";
                                    break;
                                }
                                default:
                                {
                                    // A drive that is no longer ready shows the completed image if
                                    // MediaCopy copied anything from its letter, and otherwise the
                                    // failed image.
                                    if (mMediaCopy.CopiedCount(item.Key) != 0)
                                        uc.Value.connectedOn.Source = $"/path/地碟任務執行完成.png";
                                    else uc.Value.connectedOn.Source = $"/path/地碟任務執行失敗.png";
                                    break;
                                }
                            }
                        }

                    if (item.Value.IsReady) connectNum++;
                }
            }
            // With drives bound and at least one ready, the buttons are not touched here.
            if (!mLinkButtonOn || connectNum == 0)
            {
                // During a copy, mLinkButtonOn is false and connectNum is 0, so only Disconnect is
                // enabled.
                if (!mLinkButtonOn)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BtnDisConnect.IsEnabled = true;
                        BtnConnect.IsEnabled    = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = (connectNum > 0);
                    });
                }
                else
                {
                    // Drives are bound but none is ready, so only Connect is enabled.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BtnConnect.IsEnabled = true;
                        BtnDisConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = (connectNum > 0);
                    });
                }
            }
            Thread.Sleep(100);
        }
        #endregion
    }
}
