/*
 * Works out whether a newer program version exists and stages its files. CheckUpdate runs first:
 * it makes Update.xml match the built-in name, server list and main program, and reads the file
 * into the static fields. It then asks the first server in the list that answers for its version
 * and file list, and FindUpdateFiles compares that list with the files on disk. MainWindow shows
 * these static fields. DownloadUpdate later fetches the rows of DtUpdateFiles from the server that
 * CheckUpdate settled on, and puts them only in the Update folder along with a list of where each
 * belongs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Updater
{
    /// <summary>
    /// 更新检查与下载：本地配置Update.xml、更新服务器的文件列表、下载到Update目录
    /// </summary>
    public static class UpdateHelper
    {
        /// <summary>
        /// Backups of replaced files go to UpdateHistory\&lt;LocalVersion&gt;\&lt;savepath&gt;.
        /// </summary>
        public static string HisUpdatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateHistory");
        public static string CfgUpdate = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update.xml");
        /// <summary>
        /// Starts with no columns or rows; FindUpdateFiles swaps in a copy of the server's file
        /// table, so it stays empty when no server answered.
        /// </summary>
        public static DataTable DtUpdateFiles = new DataTable();
        public static string LocalVersion = "";
        public static string LatestVersion = "";
        public static string Content = "";
        public static string CopterVer = "";
        public static string VtolVer = "";
        public static string VtolCur = "V2.2.4";
        public static string VtolLowest = "V2.2.3";
        /// <summary>
        /// Holds the semicolon-separated list read from Update.xml until CheckUpdate's probe loop
        /// narrows it to one entry.
        /// </summary>
        public static string UpdateUrl = "";
        public static string SystemMain = "";
        /// <summary>
        /// The server list from WebUrl.config or the built-in one; CreateConfig and VerifyConfig
        /// write it into UpdateURL.
        /// </summary>
        private static string _mUpdateUrl = "";
        private static string _mCurVer = "2253";
        private static string _mName = "iFly航测助手V4";
        /// <summary>
        /// The server's CusFileInfo table; null until GetUpdateInfo reads one.
        /// </summary>
        private static DataTable _dtServerFiles;
        public static bool IsShow;
        public static string AppName;
        /// <summary>
        /// Total FileLength of the rows in DtUpdateFiles, in bytes.
        /// </summary>
        public static long DownloadSize;

        /// <summary>
        /// Asks Windows whether a network connection exists; the second argument is reserved and
        /// passed as 0.
        /// </summary>
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int conState, int reder);

        public static void CheckUpdate()
        {
            // Must run before the config steps below, which write _mUpdateUrl into UpdateURL.
            _mUpdateUrl = GetUpdateUrl();
            if (!File.Exists(CfgUpdate))
            {
                CreateConfig(CfgUpdate);
            }
            else
            {
                // This is a text search, so a file lacking the <Config> tag is rebuilt from
                // defaults instead of patched.
                if (!File.ReadAllText(CfgUpdate).Contains("<Config>"))
                {
                    CreateConfig(CfgUpdate);
                }
                else
                {
                    VerifyConfig(CfgUpdate);
                }
            }

            // 读本地配置文件
            if (File.Exists(CfgUpdate))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgUpdate);

                // Each missing node leaves its field as it was, such as AppName at null.
                XmlNode mAppName = doc.DocumentElement?.SelectSingleNode("AppName");
                if (mAppName != null)
                {
                    AppName = mAppName.InnerText;
                }

                // App版本 -----------------
                XmlNode nodeVer = doc.DocumentElement?.SelectSingleNode("CurVersion");
                if (nodeVer != null)
                {
                    LocalVersion = nodeVer.InnerText;
                }

                XmlNode nodeUrl = doc.DocumentElement?.SelectSingleNode("UpdateURL");
                if (nodeUrl != null)
                {
                    UpdateUrl = nodeUrl.InnerText;
                }

                XmlNode nodeMain = doc.DocumentElement?.SelectSingleNode("SystemMain");
                if (nodeMain != null)
                {
                    SystemMain = nodeMain.InnerText;
                }

                XmlNode nodeCopterVer = doc.DocumentElement?.SelectSingleNode("CopterVer");
                if (nodeCopterVer != null)
                {
                    CopterVer = nodeCopterVer.InnerText;
                }

                XmlNode nodeVtolVer = doc.DocumentElement?.SelectSingleNode("VtolVer");
                if (nodeVtolVer != null)
                {
                    VtolVer = nodeVtolVer.InnerText;
                }

                LogHelper.WriteLog(LogHelper.LogType.Info, "原版本:" + LocalVersion);
            }

            // 从更新服务器获取最新版本号
            bool connected = false;
            // Each entry is probed in turn and the first that answers stays in UpdateUrl: with
            // "A;B" and A unreachable, UpdateUrl ends as B. Empty entries, as from a trailing ';',
            // are skipped; when none answers, UpdateUrl keeps the last entry tried and connected
            // stays false.
            var strArray = UpdateUrl.Split(";".ToCharArray());
            for (var i = 0; i < strArray.Length; i++)
            {
                UpdateUrl = strArray[i];
                if (string.IsNullOrEmpty(UpdateUrl))
                {
                    continue;
                }

                connected = UrlIsExist(UpdateUrl + "/GetUpdateInfo");
                if (connected)
                {
                    break;
                }
            }

            if (connected && !string.IsNullOrEmpty(UpdateUrl))
            {
                // Also needs Windows to report a connection; the state flags are not used.
                if (InternetGetConnectedState(out int state, 0))
                {
                    GetUpdateInfo();
                }
            }

            // Runs even when offline: LatestVersion is then still empty, so it returns at once and
            // DtUpdateFiles stays empty.
            FindUpdateFiles();
        }

        /// <summary>
        /// 从更新服务器UpdateUrl读取最新版本和服务器文件列表
        /// </summary>
        public static void GetUpdateInfo()
        {
            WebClient wc = new WebClient()
            {
                Encoding = Encoding.UTF8
            };
            try
            {
                // The same address that UrlIsExist probed in CheckUpdate.
                var xml = wc.DownloadString(UpdateUrl + "/GetUpdateInfo");

                if (!string.IsNullOrEmpty(xml))
                {
                    DataSet dataSet = new DataSet();
                    XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(xml));
                    // A document carrying a DTD then makes ReadXml throw; like any other failure
                    // here it lands in the empty catch, leaving the version fields as Update.xml
                    // had them.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // DataSet infers its tables from the repeated elements: the first
                    // LatestVersion row holds the versions and release text, and each CusFileInfo
                    // row describes one file.
                    dataSet.ReadXml(reader);

                    DataTable dt = dataSet.Tables["LatestVersion"];
                    _dtServerFiles = dataSet.Tables["CusFileInfo"];
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        LatestVersion = dt.Rows[0]["Ver"].ToString();
                        Content = dt.Rows[0]["Content"].ToString();
                        CopterVer = dt.Rows[0]["CopterVer"].ToString();
                        // 固定翼固件版本有变化时，下载前显示WinConfirm
                        IsShow = VtolVer != dt.Rows[0]["VtolVer"].ToString();
                        // IsShow has to be worked out before this line, since it compares the
                        // server value with the one Update.xml held.
                        VtolVer = dt.Rows[0]["VtolVer"].ToString();
                        VtolCur = dt.Rows[0]["VtolCur"].ToString();
                        VtolLowest = dt.Rows[0]["VtolLowest"].ToString();
                        LogHelper.WriteLog(LogHelper.LogType.Info, "最新版本:" + LatestVersion);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 对比服务器文件列表和本地文件，需要更新的文件放入DtUpdateFiles，累计DownloadSize
        /// </summary>
        public static void FindUpdateFiles()
        {
            // Both the server's version and its file list are needed; without either, nothing is
            // marked for download.
            if (string.IsNullOrEmpty(LatestVersion) || _dtServerFiles == null)
            {
                return;
            }

            // Clone copies only the columns, so the rows added below share the server table's
            // schema.
            DtUpdateFiles = _dtServerFiles.Clone();
            foreach (DataRow row in _dtServerFiles.Rows)
            {
                var name = row["FileName"].ToString();
                var savepath = row["SavePath"].ToString();
                var version = row["FileVersion"].ToString();
                // Convert throws on a missing or malformed value, and nothing here catches it.
                var lastWriteTime = Convert.ToDateTime(row["LastWriteTime"]);
                bool isCheckTime = Convert.ToBoolean(row["IsCheckTime"]);

                // Concatenation rather than Combine makes savepath relative to the program folder:
                // base C:\App\ with savepath plugins gives C:\App\plugins\<name>.
                var destPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + savepath, name);
                // A row whose path resolves outside the program folder, such as savepath ..\other,
                // is logged and left out.
                if (!IsUnderBaseDirectory(destPath))
                {
                    LogHelper.WriteLog(LogHelper.LogType.Warn, "忽略更新文件:" + savepath + "/" + name);
                    continue;
                }

                if (File.Exists(destPath))
                {
                    FileInfo fileInfo = new FileInfo(destPath);
                    System.Diagnostics.FileVersionInfo vinfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileInfo.FullName);
                    // A file without a version resource is compared by its write time in the form
                    // yyyy.MM.dd.HH.mm, so the server's FileVersion for it must use that form to
                    // match.
                    string version2 = !string.IsNullOrEmpty(vinfo.FileVersion) ? vinfo.FileVersion : fileInfo.LastWriteTime.ToString("yyyy.MM.dd.HH.mm");
                    DateTime lastWriteTime2 = fileInfo.LastWriteTime;

                    // With IsCheckTime, both the exact write time and the version must match;
                    // DownloadUpdate stamps the server's time on each download so the check holds
                    // after an update.
                    if (isCheckTime)
                    {
                        if (lastWriteTime2 == lastWriteTime && version2 == version)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (version2 == version)
                        {
                            continue;
                        }
                    }
                }

                // Reached for a missing local file or for any mismatch; the whole server row is
                // copied.
                DataRow dr = DtUpdateFiles.NewRow();
                dr.ItemArray = row.ItemArray;
                DtUpdateFiles.Rows.Add(dr);

                DownloadSize += Convert.ToInt64(row["FileLength"]);
            }
        }

        private static bool IsUnderBaseDirectory(string path)
        {
            try
            {
                // GetFullPath resolves .. segments before the prefix test, and the added separator
                // keeps a sibling such as C:\App2 from passing as inside C:\App. Case is ignored,
                // and any path GetFullPath rejects counts as outside.
                string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }

                return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取更新主机信息API
        /// 从程序根目录读取WebUrl.config中的UpdateUrl节点；
        /// 没有时使用缺省地址
        /// </summary>
        /// <returns></returns>
        private static string GetUpdateUrl()
        {
            // Built-in server list, semicolon-separated like the configured one.
            string url = "http://203.0.113.10:6600;http://203.0.113.11:6600";
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebUrl.config");
            if (!File.Exists(filePath))
            {
                return url;
            }

            try
            {
                var xDoc = new XmlDocument();
                xDoc.Load(filePath);
                // An empty or missing node, or a file that fails to load, keeps the built-in list.
                var str2 = xDoc.DocumentElement?.SelectSingleNode("UpdateUrl")?.InnerText;
                if (!string.IsNullOrEmpty(str2))
                {
                    url = str2;
                }
            }
            catch (Exception)
            {
            }

            return url;
        }

        /// <summary>
        /// 判断URL是否存在
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool UrlIsExist(string url)
        {
            try
            {
                // Any response that opens a stream counts as existing; any exception, such as an
                // HTTP error status or a timeout, gives false.
                using (WebClient client = new WebClient())
                using (client.OpenRead(url))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 生成本地配置文件（如果没有的情况下，这个配置文件放置在程序根目录下，缺省文件名为"Update.xml"）
        /// </summary>
        /// <param name="fileName"></param>
        private static void CreateConfig(string fileName)
        {
            // Writes the same values that VerifyConfig fills in, so a freshly created file passes
            // VerifyConfig without changes.
            var doc = new XmlDocument();
            var xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);
            var root = doc.CreateElement("Config");
            doc.AppendChild(root);

            var name = doc.CreateElement("AppName");
            name.InnerText = _mName;
            root.AppendChild(name);

            var version = doc.CreateElement("CurVersion");
            version.InnerText = _mCurVer;
            root.AppendChild(version);

            var url = doc.CreateElement("UpdateURL");
            // Empty unless CheckUpdate has already set _mUpdateUrl.
            url.InnerText = _mUpdateUrl;
            root.AppendChild(url);

            var main = doc.CreateElement("SystemMain");
            main.InnerText = "Launcher";
            root.AppendChild(main);

            var copterVer = doc.CreateElement("CopterVer");
            copterVer.InnerText = "0";
            root.AppendChild(copterVer);

            var vtolVer = doc.CreateElement("VtolVer");
            vtolVer.InnerText = "5351";
            root.AppendChild(vtolVer);

            var content = doc.CreateElement("Content");
            content.InnerText = "";
            root.AppendChild(content);

            doc.Save(fileName);
        }

        private static void VerifyConfig(string fileName)
        {
            // update stays true only while the file needs no change; each branch below that adds
            // or rewrites an element sets it false, and only then is the file saved.
            bool update = true;
            XmlElement xExe = null;
            XmlElement xVer = null;
            XmlElement xUrl = null;
            XmlElement xMain = null;
            XmlElement xContent = null;
            XmlElement xCopterVer = null;
            XmlElement xVtolVer = null;

            var xDoc = new XmlDocument();
            xDoc.Load(fileName);

            // Without a Config root, one is appended; the loop below then finds no children, so
            // every element gets created.
            XmlElement root = xDoc.SelectSingleNode("Config") as XmlElement;
            if (root == null)
            {
                update = false;
                root = xDoc.CreateElement("Config");
                xDoc.AppendChild(root);
            }

            var nList = xDoc.SelectSingleNode("Config")?.ChildNodes;
            if (nList != null)
            {
                foreach (XmlNode node in nList)
                {
                    XmlElement xe = (XmlElement)node;
                    switch (xe.Name)
                    {
                        case "AppName":
                            xExe = xe;
                            break;
                        case "CurVersion":
                            xVer = xe;
                            break;
                        case "UpdateURL":
                            xUrl = xe;
                            break;
                        case "SystemMain":
                            xMain = xe;
                            break;
                        case "Content":
                            xContent = xe;
                            break;
                        case "CopterVer":
                            xCopterVer = xe;
                            break;
                        case "VtolVer":
                            xVtolVer = xe;
                            break;
                    }
                }
            }

            // AppName, UpdateURL and SystemMain are forced to the built-in values on every run,
            // while CurVersion and VtolVer are only filled when missing or empty, so a recorded
            // installed version survives.
            if (xExe == null)
            {
                update = false;
                xExe = xDoc.CreateElement("AppName");
                xExe.InnerText = _mName;
                root.AppendChild(xExe);
            }
            else
            {
                if (xExe.InnerText != _mName)
                {
                    update = false;
                    xExe.InnerText = _mName;
                }
            }

            if (xVer == null)
            {
                update = false;
                xVer = xDoc.CreateElement("CurVersion");
                xVer.InnerText = _mCurVer;
                root.AppendChild(xVer);
            }
            else if (string.IsNullOrEmpty(xVer.InnerText))
            {
                update = false;
                xVer.InnerText = _mCurVer;
            }

            if (xUrl == null)
            {
                update = false;
                xUrl = xDoc.CreateElement("UpdateURL");
                xUrl.InnerText = _mUpdateUrl;
                root.AppendChild(xUrl);
            }
            else
            {
                if (xUrl.InnerText != _mUpdateUrl)
                {
                    update = false;
                    xUrl.InnerText = _mUpdateUrl;
                }
            }

            if (xMain == null)
            {
                update = false;
                xMain = xDoc.CreateElement("SystemMain");
                xMain.InnerText = "Launcher";
                root.AppendChild(xMain);
            }
            else if (xMain.InnerText != "Launcher")
            {
                update = false;
                xMain.InnerText = "Launcher";
            }

            // CopterVer and Content are only added when absent; existing text is kept as is.
            if (xCopterVer == null)
            {
                update = false;
                xCopterVer = xDoc.CreateElement("CopterVer");
                xCopterVer.InnerText = "0";
                root.AppendChild(xCopterVer);
            }
            if (xVtolVer == null)
            {
                update = false;
                xVtolVer = xDoc.CreateElement("VtolVer");
                xVtolVer.InnerText = "5351";
                root.AppendChild(xVtolVer);
            }
            else if (string.IsNullOrEmpty(xVtolVer.InnerText))
            {
                update = false;
                xVtolVer.InnerText = "5351";
            }

            if (xContent == null)
            {
                update = false;
                xContent = xDoc.CreateElement("Content");
                xContent.InnerText = "";
                root.AppendChild(xContent);
            }

            if (!update)
            {
                xDoc.Save(fileName);
            }
        }

        /// <summary>
        /// 下载DtUpdateFiles中的文件到Update目录，备份将被替换的文件到UpdateHistory，
        /// 生成Update\UpdateFileInfo.txt（每行"文件名$保存路径"，由SystemMain启动时替换），保存新版本号到Update.xml
        /// </summary>
        public static void DownloadUpdate()
        {
            var updateDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update");
            Directory.CreateDirectory(updateDir);
            FileUtils.ClearFolder(updateDir);
            var lines = new List<string>();
            using (WebClient wc = new WebClient())
            {
                foreach (DataRow row in DtUpdateFiles.Rows)
                {
                    var name = row["FileName"].ToString();
                    var savepath = row["SavePath"].ToString();
                    // Every file is saved flat in Update under its name; its savepath travels only
                    // in UpdateFileInfo.txt.
                    var fileName = Path.Combine(updateDir, name);
                    // Backslashes in savepath become URL slashes: savepath plugins\x and name
                    // a.dll fetch UpdateUrl/plugins/x/a.dll, and an empty savepath fetches
                    // UpdateUrl/a.dll.
                    wc.DownloadFile(UpdateUrl + "/" + (string.IsNullOrEmpty(savepath) ? "" : savepath.Replace('\\', '/') + "/") + name, fileName);
                    File.SetLastWriteTime(fileName, Convert.ToDateTime(row["LastWriteTime"]));

                    var destPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + savepath, name);
                    if (File.Exists(destPath))
                    {
                        // Backups are grouped by the version being replaced: LocalVersion 1.0 and
                        // savepath plugins put the old file in UpdateHistory\1.0\plugins.
                        var hisPath = Path.Combine(HisUpdatePath, LocalVersion, savepath);
                        Directory.CreateDirectory(hisPath);
                        File.Copy(destPath, Path.Combine(hisPath, name), true);
                    }

                    lines.Add(name + "$" + savepath);
                }
            }

            // Any download or copy failure has already thrown out of the loop to MainWindow's
            // catch, so this list is written only when every file arrived.
            File.WriteAllLines(Path.Combine(updateDir, "UpdateFileInfo.txt"), lines);

            var doc = new XmlDocument();
            doc.Load(CfgUpdate);
            // Update.xml records the new version only after all files are staged, so a failed
            // download leaves the old version and the next check offers the update again. The four
            // elements exist because CheckUpdate ran VerifyConfig or CreateConfig.
            doc.DocumentElement["CurVersion"].InnerText = LatestVersion;
            doc.DocumentElement["CopterVer"].InnerText = CopterVer;
            doc.DocumentElement["VtolVer"].InnerText = VtolVer;
            doc.DocumentElement["Content"].InnerText = Content;
            doc.Save(CfgUpdate);
            LogHelper.WriteLog(LogHelper.LogType.Info, "更新到版本:" + LatestVersion);
        }
    }
}
