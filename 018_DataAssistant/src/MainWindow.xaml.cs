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
        private Dictionary<string, DriveInfo>   mAnchorPointDrive;
        private Dictionary<string, DriveInfoUC> mAnchorPointDriveUC;

        /// <summary>
        /// Keyed by drive letter, and holds the copy thread started last for that drive.
        /// </summary>
        private readonly Dictionary<string, Thread>  mCopySubThd;
        private readonly Dictionary<string, int>     mCopyFileCnt;
        private int                                  mFileSum;
        private Thread                               mCheckCopyThread;
        private Thread                               mCheckDrive;
        private bool                                 mCheckNow;
        private bool                                 mIsConnect;
        private bool                                 mLinkButtonOn;
        private bool                                 mIsCopying;
        public  MainWindow()
        {
            InitializeComponent();
            mAnchorPointDrive   = new Dictionary<string, DriveInfo>();
            mAnchorPointDriveUC = new Dictionary<string, DriveInfoUC>();
            mCopySubThd         = new Dictionary<string, Thread>();
            mCopyFileCnt        = new Dictionary<string, int>();
        }
        private void MetroWindowLoaded(object sender, RoutedEventArgs e)
        {
            ShowMessage("資訊 : APP 啟動完成...");
            // The check thread is created here but not started, so MetroWindowClosing always has
            // an instance to abort.
            mCheckCopyThread = new Thread(CheckCopy);
            mCheckDrive      = new Thread(GoCheckDriverConnect);
            // GoCheckDriverConnect loops only while mIsConnect is true, so the flag must be set
            // before mCheckDrive starts.
            mIsConnect       = true;
            // Reuses the connect handler to create the save folder at startup. A creation failure
            // is rethrown from here.
            BtnConnectOnClick(sender, e);
            mCheckNow   = true;
            mCheckDrive.Start();
        }
        private void MetroWindowClosing(object sender, CancelEventArgs e)
        {
            // The loop flags go false first so the polling loops end. The Abort calls below stop
            // threads that are still sleeping or copying.
            mCheckNow         = false;
            mIsConnect        = false;
            mCopySubThd.Clear();
            mCopyFileCnt.Clear();
            mCheckCopyThread.Abort();
            mCheckDrive.Abort();
        }
        // #################################################################### Button

        private void BtnConnectOnClick(object sender, RoutedEventArgs e)
        {
            string target = TextSavePath.Text;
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
        }
        private void BtnDisConnectOnClick(object sender, RoutedEventArgs e)
        {
            DriverDisConnect();
        }
        private void BtnCopyOnClick(object sender, RoutedEventArgs e)
        {
            string oldTargetDir = TextSavePath.Text;
            // An empty save path returns without any message.
            if (string.IsNullOrEmpty(oldTargetDir)) return;
            if (!Directory.Exists(oldTargetDir))
            {
                MessageBox.Show("檔案儲存路徑有誤!", "錯誤啦@#&@!", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The folder name is a two-digit year, month and day, then hours-minutes-seconds
            // joined by hyphens, since colons are not allowed in Windows folder names. Two clicks
            // within the same second give the same name, and the check below rejects the second
            // one.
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
            // mFileSum is rebuilt from zero for each run. The scan adds jpg and mp4 counts, and
            // GetThisFolderFileList adds to it again from the copy threads.
            mFileSum = 0;
            if (mIsCopying)
            {
                StopCopy();
                mIsCopying = false;
                BtnCopy.Content = "開始複製";
            }
            else
            {
                ShowMessage("資訊 : 開始掃描路徑...");
                foreach (KeyValuePair<string, DriveInfo> item in mAnchorPointDrive)
                {
                    if (!item.Value.IsReady) continue;
                    // Drive keys are bare letters, so a key of "E" reads from E:\DCIM and writes
                    // to a subfolder named E under savePath.
                    string sSourceDir = $@"{item.Key}:\DCIM";
                    string sTargetDir = Path.Combine(savePath, item.Key);
                    // A drive with no DCIM folder, or one that cannot be listed, is skipped
                    // without any message.
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(sSourceDir);
                        // Every folder named Camera at any depth under DCIM is picked up.
                        foreach (string sDir in Directory.GetDirectories(sSourceDir, "Camera", SearchOption.AllDirectories))
                        {
                            DirectoryInfo cam = new DirectoryInfo(sDir);
                            if (mCopyFileCnt.TryGetValue(sTargetDir, out int _))
                                mCopyFileCnt[sTargetDir] = Directory.GetFiles(sDir, "*.jpg", SearchOption.AllDirectories).Length;
                            else
                                mCopyFileCnt.Add(sTargetDir, Directory.GetFiles(sDir, "*.jpg", SearchOption.AllDirectories).Length);
                            this.mFileSum += Directory.GetFiles(sDir, "*.jpg", SearchOption.AllDirectories).Length;
                            this.mFileSum += Directory.GetFiles(sDir, "*.mp4", SearchOption.AllDirectories).Length;
                        }
                    }
                    catch { }
                }
                ShowMessage("資訊 : 開始複製相片檔案...");
                foreach (KeyValuePair<string, DriveInfo> item in mAnchorPointDrive)
                {
                    if (!item.Value.IsReady) continue;
                    string sSourceDir = $@"{item.Key}:\DCIM";
                    string sTargetDir = Path.Combine(savePath, item.Key);
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(sSourceDir);
                        foreach (string sDir in Directory.GetDirectories(sSourceDir, "Camera", SearchOption.AllDirectories))
                        {
                            DirectoryInfo cam   = new DirectoryInfo(sDir);
                            // The target folder takes the name of the Camera folder's parent, so
                            // E:\DCIM\100ABC\Camera goes to savePath\E\100ABC.
                            string        tgDir = $@"{sTargetDir}\{cam.Parent.Name}";
                            // sDir and tgDir are declared inside the loop, and item is a foreach
                            // variable, so each thread captures its own values rather than the
                            // last ones.
                            Thread        thd   = new Thread(() => { CopyFolderToThread(sDir, tgDir, item.Key); });
                            if (mCopySubThd.TryGetValue(item.Key, out Thread pthd))
                                mCopySubThd[item.Key] = thd;
                            else
                                mCopySubThd.Add(item.Key, thd);
                            thd.Start();
                        }
                    }
                    catch { }
                }
                // A new Thread is built for every copy run, because a Thread that has ended or
                // been aborted cannot be started again.
                mCheckCopyThread = new Thread(CheckCopy);
                mCheckCopyThread.Start();
                mIsCopying      = true;
                BtnCopy.Content = "停止複製";
            }
        }
        private void BtnRepairOnClick(object sender, RoutedEventArgs e)
        {
            DriverDisConnect();
            SearchOption searchOption;
            new System.Windows.Forms.FolderBrowserDialog
            {
                Description         = "選取資料夾",
                ShowNewFolderButton = true,
                SelectedPath        = Directory.GetCurrentDirectory()
            }.ShowDialog();
            if (MessageBox.Show("是否包含子目錄?", "診斷提醒", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                searchOption = SearchOption.AllDirectories;
            else searchOption = SearchOption.TopDirectoryOnly;

            SetDriverDefault();
        }
        private void BtnRepairDiskOnClick(object sender, RoutedEventArgs e)
        {
            DriverDisConnect();
            // GetLogicalDrives returns roots such as "E:\", which DriveInfo accepts.
            string[] driveList = Directory.GetLogicalDrives();
            string   repairDisk;
            List<string> dirDisk = new List<string>();
            foreach (string drive in driveList)
            {
                DriveInfo info = new DriveInfo(drive);
                // Only removable drives are kept; every other drive type is skipped.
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
            
            var dirString = dirDisk.Aggregate("", (current, dir) => current + $"{dir}\n");
            ShowMessage($"資訊 : 開始磁碟偵錯\n磁碟 : {dirString}...");
            bool canDisk = true;
            if (MessageBox.Show("是否包含子目錄?", "診斷提醒", MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
                MessageBoxResult.OK)
            {
                //*************************************************************************************** Scan Disk
                int okDiskCount   = 0;
                ShowStatus(0.0, Visibility.Visible);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BtnConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = BtnDisConnect.IsEnabled = false;
                });
                foreach (string diskDir in dirDisk)
                {
                    repairDisk = diskDir;
                    ShowMessage($"資訊 : 開始掃描磁碟...\n磁碟 : {repairDisk}...");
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
                // canDisk stays true only if every removable drive scanned OK. With no removable
                // drives the loop runs zero times and this branch reports success. It returns
                // before the SetDriverDefault call at the end.
                if (canDisk)
                {
                    ShowMessage("確認 : 磁碟完整無誤...");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BtnConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = BtnDisConnect.IsEnabled = true;
                    });
                    return;
                }
                else
                {
                       //*************************************************************************************** repair Disk
                    double val       = 0.1;
                    if (okDiskCount == 0) val = 1.0;
                    // This is double division, so an okDiskCount of 0 gives infinity instead of an
                    // exception.
                    double oneDiskValue = 1.0 / okDiskCount;
                    foreach (string diskDir in dirDisk)
                    {
                        repairDisk       = diskDir;
                        ShowMessage($"資訊 : 開始掃描檔案系統...\n檔案系統 : {repairDisk}...");
                        // The file and folder lists are taken once, so entries renamed later keep
                        // their old paths in these arrays.
                        DirectoryInfo   startFileSystem = new DirectoryInfo(repairDisk);
                        FileInfo[]      startFiles      = startFileSystem.GetFiles("*.*", SearchOption.AllDirectories);
                        DirectoryInfo[] startDirs       = startFileSystem.GetDirectories("*.*", SearchOption.AllDirectories);
                        // DeleteRe gets every removable drive, not just repairDisk, so all of them
                        // are processed on each pass.
                        DeleteRe(dirDisk);
                        foreach (DirectoryInfo info in startDirs) DeleteRe(info.GetDirectories().Select(item => item.FullName).ToList());
                        ShowMessage($"資訊 : 開始修正檔案系統...\n檔案系統 : {repairDisk}...");
                        // Each file and each folder of this drive adds this share to val. With 200
                        // files and 2 drives that scanned OK, the share is 1/200/2 = 0.0025, so
                        // the files alone move the bar by 50 points.
                        double check = 1.0 / startFiles.Length / okDiskCount;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            PBarStatus.Value = 0.0;
                        });

                        foreach (FileInfo file in startFiles)
                        {
                            val   += check;

                            Application.Current.Dispatcher.Invoke(() => { PBarStatus.Value = val * 100.0; });
                            // Each listed file and folder costs at least 100 ms, so a drive with
                            // 1,000 entries takes at least 100 seconds here.
                            Thread.Sleep(100);
                            // FileInfo.Extension is empty for a name ending in a dot, so only
                            // names like " abc." go on. " abc.jpg" has the extension ".jpg" and is
                            // skipped here.
                            if (file.Extension != "" || file.Name.IndexOf('.') < 0) continue;
                            if (file.Name.Substring(0, 1) == " ")
                            {
                                ShowMessage($"修正 : {file.Name} -> {file.Name.Trim()}...");
                                string fn = $@"{file.DirectoryName}\{file.Name}";
                                string nn = $@"{file.DirectoryName}\{file.Name.Trim()}";
                                // When the trimmed name is taken, nothing is renamed. Instead
                                // every file with this name in the drive's listing, and directly
                                // under every listed folder, is deleted.
                                if (File.Exists(nn))
                                {
                                    //******************* delete
                                    foreach (FileInfo info in startFiles) if (file.Name == info.Name) info.Delete();
                                    foreach (DirectoryInfo info in startDirs)
                                    {
                                        string tfn = $@"{info.FullName}\{file.Name}";
                                        if (File.Exists(tfn)) File.Delete(tfn);
                                    }
                                }
                                else File.Move(fn, nn);
                            }
                        }
                        foreach (DirectoryInfo dir in startDirs)
                        {
                            val   += check;

                            Application.Current.Dispatcher.Invoke(() => { PBarStatus.Value = val * 100.0; });
                            Thread.Sleep(100);
                            if (dir.Name.Substring(0, 1) == " ")
                            {
                                ShowMessage($"修正 : {dir.Name} -> {dir.Name.Trim()}...");
                                string fn = $@"{dir.Parent?.FullName}\{dir.Name}";
                                string nn = $@"{dir.Parent?.FullName}\{dir.Name.Trim()}";
                                if (Directory.Exists(nn))
                                {
                                    
                                    foreach (DirectoryInfo info in startDirs) if (dir.Name == info.Name) info.Delete();
                                    foreach (DirectoryInfo info in startDirs)
                                    {
                                        string tfn = $@"{info.FullName}\{dir.Name}";
                                        DirectoryInfo tdir = new DirectoryInfo(tfn);
                                        if (Directory.Exists(tfn)) tdir.Delete(true);
                                    }
                                }
                                else Directory.Move(fn, nn);
                            }
                        }
                        DeleteRe(dirDisk);
                        ShowMessage($"確認 : 修復完成 {repairDisk}...");
                        val       = 0.1;
                        oneDiskValue = 1.0 / okDiskCount;
                        ShowStatus(oneDiskValue, Visibility.Visible);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            BtnConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled = BtnPhotoFiles.IsEnabled = BtnDisConnect.IsEnabled = true;
                        });
                    }
                }
            }
            SetDriverDefault();
        }
        private void BtnPhotoFilesOnClick(object sender, RoutedEventArgs e)
        {
            // Process.Start with a folder path opens that folder in File Explorer.
            Process.Start(TextSavePath.Text);
        }
        private void GoCheckDriverConnect()
        {
            // Refresh sleeps 100 ms at its end, so this polls about ten times a second.
            while (mIsConnect)
            {
                Refresh();
            }
        }
        private void CopyFolderToThread(string directorySource, string directoryTarget, string anchorPoint)
        {
            List<FileInfo> fileList = GetThisFolderFileList(directorySource, directoryTarget);
            int            fileCnt  = 0;
            foreach (FileInfo fileInfo in fileList)
            {
                // Only the file name is used for the target, so files from nested folders all land
                // directly in directoryTarget.
                FileInfo  tgFile = new FileInfo($@"{directoryTarget}\{fileInfo.Name}");
                DirectoryInfo td = new DirectoryInfo(directoryTarget);
                if (!Directory.Exists(directoryTarget)) td.Create();
                string nn = $@"{directoryTarget}\{fileInfo.Name}";
                string nnn = nn.Trim();
                if (fileInfo.Name.Substring(0, 1) == " ")
                {
                    ShowMessage($"目標檔名修正 : {nn} -> {nnn}...");
                }
                // && binds tighter than ||, so a file counts as done without copying when the
                // target exists with the same length, or when the source is empty. A 0-byte source
                // is never copied.
                if (tgFile.Exists &&
                    tgFile.Length == fileInfo.Length ||
                    fileInfo.Length <= 0)
                {
                    fileCnt++;
                    mCopyFileCnt[anchorPoint] = fileCnt;
                    continue;
                }
                try
                {
                    // Overwrite is on, so an existing target with a different length is replaced.
                    File.Copy(fileInfo.FullName, $@"{directoryTarget}\{fileInfo.Name}", true);
                    ShowMessage($"資訊 : {fileInfo.Name} 複製成功...");
                }
                catch
                {
                    ShowMessage($"資訊 : {fileInfo.Name} 複製失敗...");
                    // A failed file is not counted, so the drive's count stays below its total.
                    continue;
                }
                fileCnt++;
                mCopyFileCnt[anchorPoint] = fileCnt;
            }
        }
        private List<FileInfo> GetThisFolderFileList(string folderPath, string tgPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
            List<FileInfo> fileList     = new List<FileInfo>();
            // Subfolders are listed first, each with a target path one level deeper, and then this
            // folder's own files.
            fileList.AddRange(directoryInfo.GetDirectories().SelectMany(item => GetThisFolderFileList(item.FullName, $@"{tgPath}\{item.Name}")).ToList());
            fileList.AddRange(directoryInfo.GetFiles().ToList());
            string nn = $@"{tgPath}";
            string nnn = nn.Trim();
            if (tgPath.Substring(0, 1) == " ")
            {
                ShowMessage($"目標目錄修正 : {nn} -> {nnn}...");
            }
            // Only files that are not yet at the target by name and are not empty count toward the
            // total. Length is not compared here.
            mFileSum += fileList.Count(item => !File.Exists($@"{tgPath}\{item.Name}") &&
                                       item.Length > 0);
            return fileList;
        }
        private void CheckCopy()
        {
            mLinkButtonOn      = false;
            while (mCheckNow)
            {
                double num             = 0;
                int    connectNum      = 0;
                foreach (KeyValuePair<string, DriveInfo> item in mAnchorPointDrive)
                {
                    if (!item.Value.IsReady) continue;
                    string sSourceDir = $@"{item.Key}:\DCIM";
                    string sTargetDir = $@"{this.TextSavePath.Text}\資料專拿_{DateTime.Now:yyMMdd HH-mm-ss}\{item.Key}";
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(sSourceDir);
                        foreach (string sDir in Directory.GetDirectories(sSourceDir, "*.*", SearchOption.AllDirectories))
                        {
                            DirectoryInfo cam   = new DirectoryInfo(sDir);
                            // Each count is divided by the overall total. With mFileSum at 100 and
                            // counts of 60 and 40, the shares add up to 1.0.
                            if (mCopyFileCnt.TryGetValue(sTargetDir, out int value))
                                num += value * 1.0 / mFileSum;
                        }
                    }
                    catch { }
                    foreach (KeyValuePair<string, DriveInfoUC> uc in mAnchorPointDriveUC)
                        if (uc.Key == item.Key)
                        {
                            if      (mCopyFileCnt[sTargetDir] != 0 && mCopyFileCnt[sTargetDir] < mFileSum) uc.Value.connectedOn.Source = $"/path/地碟任務進行中.png";
                            else if (mCopyFileCnt[sTargetDir] != 0 && mCopyFileCnt[sTargetDir] == mFileSum) uc.Value.connectedOn.Source = $"/path/地碟任務完成.png";
                        }
                    connectNum++;
                }
                // The ratios are summed as doubles, so the total can miss 1 by a rounding error.
                // The 0.0001 tolerance still treats that as complete.
                if (Math.Abs(num - 1) < 0.0001)
                {
                    // BtnCopy belongs to the UI thread, so this block runs there. Setting
                    // mCheckNow to false ends the loop.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show("已完成檔案複製囉!!", "任務完成", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                        mCheckNow = false;
                        StopCopy();
                        BtnCopy.Content = "開始複製";
                    });
                }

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
            if (mIsCopying)
            {
                foreach (KeyValuePair<string, Thread> item in mCopySubThd)
                {
                    // The specific thread exceptions must come before Exception, or the compiler
                    // rejects them as unreachable.
                    try
                    {
                        item.Value.Abort();
                    }
                    catch (ThreadInterruptedException ie)
                    {
                        ShowMessage("資訊 : 複製遭中斷...");
                        ZDebug.Print(ie);
                    }
                    catch (ThreadStateException te)
                    {
                        ShowMessage("錯誤 : 複製遭關閉中...");
                        ZDebug.Print(te);
                    }
                    catch (ThreadStartException ts)
                    {
                        ShowMessage("資訊 : 複製遭停止中...");
                        ZDebug.Print(ts);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage("錯誤 : 複製執行緒停止失敗5...");
                        ZDebug.Print(ex);
                    }
                }
                // The dictionaries are cleared only after the loop, since changing a Dictionary
                // while enumerating it throws InvalidOperationException.
                mCopySubThd.Clear();
                mCopyFileCnt.Clear();
                mIsCopying = false;
                mCheckCopyThread.Abort();
            }
        }
        /// <summary>
        /// On each given root and every folder below it, renames names that end in a dot and names
        /// that start with a space.
        /// </summary>
        private void DeleteRe(List<string> dirDisk)
        {
            foreach (string dirStr in dirDisk)
            {
                DirectoryInfo   thisDir = new DirectoryInfo(dirStr);
                FileInfo[]      files   = thisDir.GetFiles("*.*", SearchOption.AllDirectories);
                DirectoryInfo[] dirs    = thisDir.GetDirectories("*.*", SearchOption.AllDirectories);
                foreach (FileInfo file in files)
                {
                    // Every dot in a trailing-dot name becomes an underscore, so "a.b." becomes
                    // "a_b_".
                    if (file.Extension == "" && file.Name.IndexOf('.') >= 0)
                    {

                        ShowMessage($"修正 : {file.Name} -> {file.Name.Replace('.', '_')}...");
                        string fn = $@"{file.DirectoryName}\{file.Name}";
                        string nn = $@"{file.DirectoryName}\{file.Name.Replace('.', '_')}";
                        if (File.Exists(nn))
                        {
                            //******************* delete
                            foreach (FileInfo info in files) if (file.Name == info.Name) info.Delete();
                            foreach (DirectoryInfo info in dirs)
                            {
                                string tfn = $@"{info.FullName}\{file.Name}";
                                if (File.Exists(tfn)) File.Delete(tfn);
                            }
                        }
                        else File.Move(fn, nn);
                    }
                    if (file.Name.Substring(0, 1) == " ")
                    {
                        ShowMessage($"修正 : {file.Name} -> {file.Name.Trim()}...");
                        string fn = $@"{file.DirectoryName}\{file.Name}";
                        string nn = $@"{file.DirectoryName}\{file.Name.Trim()}";
                        if (File.Exists(nn))
                        {
                            //******************* delete
                            foreach (FileInfo info in files) if (file.Name == info.Name) info.Delete();
                            foreach (DirectoryInfo info in dirs)
                            {
                                string tfn = $@"{info.FullName}\{file.Name}";
                                if (File.Exists(tfn)) File.Delete(tfn);
                            }
                        }
                        else File.Move(fn, nn);
                    }
                }
                foreach (DirectoryInfo dir in dirs)
                {
                    // Folders that start with a space are trimmed without a status message.
                    if (dir.Name.Substring(0, 1) == " ")
                    {
                        string fn = $@"{dir.Parent?.FullName}\{dir.Name}";
                        string nn = $@"{dir.Parent?.FullName}\{dir.Name.Trim()}";
                        if (Directory.Exists(nn))
                        {
                            
                            foreach (DirectoryInfo info in dirs) if (dir.Name == info.Name) info.Delete();
                            foreach (DirectoryInfo info in dirs)
                            {
                                string tfn = $@"{info.FullName}\{dir.Name}";
                                DirectoryInfo tdir = new DirectoryInfo(tfn);
                                if (Directory.Exists(tfn)) tdir.Delete(true);
                            }
                        }
                        else Directory.Move(fn, nn);
                    }
                }
            }
        }
        #region " interface "


        private void ShowStatus(double pbValue, Visibility showPb = Visibility.Visible)
        {
            Application.Current.Dispatcher.Invoke(()=>
            {
                PBarStatus.Visibility = showPb;
                PBarStatus.Value      = pbValue;
            });
            Thread.Sleep(10);
        }
        private void ShowMessage(string text)
        {
            // Invoke runs on the UI thread and returns only after the text is set, so worker
            // threads can call this.
            Application.Current.Dispatcher.Invoke(()=>{ LabStatus.Text = text; });
            // Error messages block the caller for 2 seconds, so they stay on screen before the
            // next message replaces them. Other messages wait 10 ms.
            Thread.Sleep(text != null && text.Contains("錯誤") ? 2000 : 10 );
        }
        private void SetDriverDefault()
        {
            foreach (KeyValuePair<string, DriveInfoUC> item in mAnchorPointDriveUC) item.Value.Default();
        }
        private void DriverDisConnect()
        {
            if (mIsCopying)
            {
                StopCopy();
                mIsCopying = false;
                BtnCopy.Content = "開始複製";
                Thread.Sleep(100);
            }

            foreach (KeyValuePair<string, DriveInfoUC> item in mAnchorPointDriveUC) item.Value.OffLink();

            BtnConnect.IsEnabled = true;
            BtnDisConnect.IsEnabled = BtnCopy.IsEnabled = BtnRepairDisk.IsEnabled = BtnRepair.IsEnabled=BtnPhotoFiles.IsEnabled = false;
        }
        private void Refresh()
        {
            int connectNum = 0;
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
                                    // This shows the free share, not the used share: 16 GB free of
                                    // 64 GB shows 25.
                                    uc.Value.Lab.Content = item.Value.TotalFreeSpace * 1.0 / item.Value.TotalSize * 100.0;
                                    uc.Value.connectedOn.Source = $"/path/地碟任務執行完成.png";
                                    break;
                                }
                                default:
                                {
                                    if (mCopyFileCnt[$@"{this.TextSavePath.Text}\資料專拿_{DateTime.Now:yyMMdd HH-mm-ss}\{item.Key}"] != 0)
                                        uc.Value.connectedOn.Source = $"/path/地碟任務執行完成.png";
                                    else uc.Value.connectedOn.Source = $"/path/地碟任務執行失敗.png";
                                    break;
                                }
                            }
                        }

                    if (item.Value.IsReady) connectNum++;
                }
            }
            if (!mLinkButtonOn || connectNum == 0)
            {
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
