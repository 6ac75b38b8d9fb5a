using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DataAssistant
{
    /// <summary>
    /// Copies the camera media of the cards: every folder named Camera at any depth under a card's
    /// DCIM goes to save\&lt;card&gt;\&lt;the Camera folder's parent&gt;, each folder on its own
    /// thread, and counts the files done per card.
    /// </summary>
    public class MediaCopy
    {
        /// <summary>
        /// Keyed by card, and holds the copy threads started for it.
        /// </summary>
        private readonly Dictionary<string, List<Thread>> mCopySubThd = new Dictionary<string, List<Thread>>();
        private readonly Dictionary<string, int>          mCopyFileCnt = new Dictionary<string, int>();
        private readonly Dictionary<string, int>          mCardFileSum = new Dictionary<string, int>();
        private int                                       mFileSum;
        private readonly Action<string>                   ShowMessage;

        public MediaCopy(Action<string> showMessage)
        {
            ShowMessage = showMessage;
        }

        /// <summary>
        /// Files to copy from the cards of the last run.
        /// </summary>
        public int FileSum => mFileSum;

        public int FileCount(string card) => mCardFileSum.TryGetValue(card, out int value) ? value : 0;

        public int CopiedCount(string card)
        {
            lock (mCopyFileCnt) return mCopyFileCnt.TryGetValue(card, out int value) ? value : 0;
        }

        /// <summary>
        /// Share of the files done; 1 when there is nothing to copy.
        /// </summary>
        public double Progress
        {
            get
            {
                lock (mCopyFileCnt) return mFileSum == 0 ? 1.0 : mCopyFileCnt.Values.Sum() * 1.0 / mFileSum;
            }
        }

        /// <summary>
        /// Counts the files of each card's Camera folders and starts copying them; cards maps a
        /// card's name to its root folder (a drive such as E:\).
        /// </summary>
        public void Start(IDictionary<string, string> cards, string savePath)
        {
            // mFileSum is rebuilt from zero for each run.
            mFileSum = 0;
            mCardFileSum.Clear();
            lock (mCopyFileCnt) mCopyFileCnt.Clear();
            ShowMessage("資訊 : 開始掃描路徑...");
            foreach (KeyValuePair<string, string> item in cards)
            {
                string sSourceDir = Path.Combine(item.Value, "DCIM");
                // A card with no DCIM folder, or one that cannot be listed, is skipped without any
                // message.
                try
                {
                    // Every folder named Camera at any depth under DCIM is picked up.
                    foreach (string sDir in Directory.GetDirectories(sSourceDir, "Camera", SearchOption.AllDirectories))
                    {
                        int count = Directory.GetFiles(sDir, "*", SearchOption.AllDirectories).Length;
                        mCardFileSum[item.Key] = FileCount(item.Key) + count;
                        this.mFileSum += count;
                    }
                }
                catch { }
            }
            ShowMessage("資訊 : 開始複製相片檔案...");
            foreach (KeyValuePair<string, string> item in cards)
            {
                string sSourceDir = Path.Combine(item.Value, "DCIM");
                string sTargetDir = Path.Combine(savePath, item.Key);
                mCopySubThd[item.Key] = new List<Thread>();
                try
                {
                    foreach (string sDir in Directory.GetDirectories(sSourceDir, "Camera", SearchOption.AllDirectories))
                    {
                        DirectoryInfo cam   = new DirectoryInfo(sDir);
                        // The target folder takes the name of the Camera folder's parent, so
                        // E:\DCIM\100ABC\Camera goes to savePath\E\100ABC.
                        string        tgDir = Path.Combine(sTargetDir, cam.Parent.Name);
                        // sDir and tgDir are declared inside the loop, and item is a foreach
                        // variable, so each thread captures its own values rather than the
                        // last ones.
                        Thread        thd   = new Thread(() => { CopyFolderToThread(sDir, tgDir, item.Key); });
                        mCopySubThd[item.Key].Add(thd);
                        thd.Start();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Ends the copy threads of the last run.
        /// </summary>
        public void Stop()
        {
            foreach (Thread thread in mCopySubThd.Values.SelectMany(threads => threads))
            {
                // The specific thread exceptions must come before Exception, or the compiler
                // rejects them as unreachable.
                try
                {
                    thread.Abort();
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
            lock (mCopyFileCnt) mCopyFileCnt.Clear();
        }

        /// <summary>
        /// Waits for the copy threads of the last run.
        /// </summary>
        public void Join()
        {
            foreach (Thread thread in mCopySubThd.Values.SelectMany(threads => threads)) thread.Join();
        }

        private void CopyFolderToThread(string directorySource, string directoryTarget, string anchorPoint)
        {
            List<FileInfo> fileList = GetThisFolderFileList(directorySource, directoryTarget);
            foreach (FileInfo fileInfo in fileList)
            {
                // Only the file name is used for the target, so files from nested folders all land
                // directly in directoryTarget.
                FileInfo  tgFile = new FileInfo(Path.Combine(directoryTarget, fileInfo.Name));
                DirectoryInfo td = new DirectoryInfo(directoryTarget);
                if (!Directory.Exists(directoryTarget)) td.Create();
                string nn = Path.Combine(directoryTarget, fileInfo.Name);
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
                    lock (mCopyFileCnt) mCopyFileCnt[anchorPoint] = CopiedCount(anchorPoint) + 1;
                    continue;
                }
                try
                {
                    // Overwrite is on, so an existing target with a different length is replaced.
                    File.Copy(fileInfo.FullName, Path.Combine(directoryTarget, fileInfo.Name), true);
                    ShowMessage($"資訊 : {fileInfo.Name} 複製成功...");
                }
                catch
                {
                    ShowMessage($"資訊 : {fileInfo.Name} 複製失敗...");
                    // A failed file is not counted, so the card's count stays below its total.
                    continue;
                }
                lock (mCopyFileCnt) mCopyFileCnt[anchorPoint] = CopiedCount(anchorPoint) + 1;
            }
        }

        private List<FileInfo> GetThisFolderFileList(string folderPath, string tgPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
            List<FileInfo> fileList     = new List<FileInfo>();
            // Subfolders are listed first, each with a target path one level deeper, and then this
            // folder's own files.
            fileList.AddRange(directoryInfo.GetDirectories().SelectMany(item => GetThisFolderFileList(item.FullName, Path.Combine(tgPath, item.Name))).ToList());
            fileList.AddRange(directoryInfo.GetFiles().ToList());
            string nnn = tgPath.Trim();
            if (tgPath.Substring(0, 1) == " ")
            {
                ShowMessage($"目標目錄修正 : {tgPath} -> {nnn}...");
            }
            return fileList;
        }
    }
}
