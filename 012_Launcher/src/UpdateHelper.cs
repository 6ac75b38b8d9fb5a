using System;
using System.Diagnostics;
using System.IO;
using HostShare.GUI;
using HostShare.Service;

namespace Launcher
{
    /// <summary>
    ///     应用已下载的更新（由 App 移出，不依赖 WPF 的 Application）
    /// </summary>
    public static class UpdateHelper
    {
        /// <summary>
        /// Each line of UpdateFileInfo.txt is "name$relativeDir". For example, "a.dll$Plugins"
        /// moves Update\a.dll to BaseDirectory + "Plugins". A line without '$' throws into the
        /// outer catch, which ends the loop and keeps the list file.
        /// </summary>
        public static void UpdateSystem()
        {
            try
            {
                var lastDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update");
                var updateFile = Path.Combine(lastDir, "UpdateFileInfo.txt");
                if (!File.Exists(updateFile)) return;
                //开始替换文件
                string[] lines = File.ReadAllLines(updateFile);
                var failed = false;
                foreach (var line in lines)
                {
                    var fileInfo = line.Split('$');
                    var fileName = fileInfo[0];
                    var currentPath = AppDomain.CurrentDomain.BaseDirectory + fileInfo[1];
                    var fileNamePath = Path.Combine(lastDir, fileName);
                    var CurrentFileNamePath = Path.Combine(currentPath, fileName);
                    if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(currentPath) ||
                        !File.Exists(fileNamePath))
                        continue;

                    var updateFileInfo = new FileInfo(fileNamePath);

                    if (!Directory.Exists(currentPath))
                        Directory.CreateDirectory(currentPath);

                    // The old copy is overwritten only by a finished copy, so a failed replace keeps
                    // it; the failure is reported and logged, and the loop goes on with the next
                    // line.
                    try
                    {
                        File.Copy(fileNamePath, CurrentFileNamePath, true);
                        File.SetLastWriteTime(CurrentFileNamePath, updateFileInfo.LastWriteTime);
                        File.Delete(fileNamePath);
                    }
                    catch (Exception ex)
                    {
                        ShowReplaceError("请将" + fileNamePath + "手工替换为" + CurrentFileNamePath + "！");
                        LogHelper.WriteLog(LogHelper.LogType.ERROR, "替换更新文件错误", ex);
                        failed = true;
                    }
                }
                // A file not replaced stays in Update\ with the list, for the hand replacement and
                // the next start.
                if (failed) return;
                // The list is removed so the same update is not applied again on the next start.
                File.Delete(updateFile);

                var files = Directory.GetFiles(lastDir);
                if (files.Length == 0)
                    return;
                foreach (var fileName in files)
                {
                    File.Delete(fileName);
                }


            }
            catch (Exception ex)
            {
                ExShell.Error(ex.ToString());
                LogHelper.WriteLog(LogHelper.LogType.ERROR, "系统错误", ex);
            }
        }

        // The message box is a WPF window, kept in its own method so the file logic runs without WPF.
        private static void ShowReplaceError(string text) => InfoBox.Error(text, "文件替换错误");

        /// <summary>
        /// Takes comma-separated process names without ".exe" and blocks the calling thread until
        /// every match exits. Names with no running process are skipped.
        /// </summary>
        public static void WaitAppExit(string arrayProcessName)
        {
            //检测指定进程退出
            var waitProcess = arrayProcessName.Split(',');
            foreach (var appName in waitProcess)
            {
                var process = Process.GetProcessesByName(appName);
                if (process.Length == 0)
                    continue;
                foreach (var t in process)
                {
                    if (t.ProcessName.Equals(appName))
                        t.WaitForExit();
                }
            }
        }
    }
}
