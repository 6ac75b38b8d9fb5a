using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Component.Survey;
using HostShare.Comm;

namespace HostShare.Mission
{
    /// <summary>
    /// The project operations of the project browser. A project is the folder
    /// ExchangeConstant.TMP + name that PrjAdmin (027) keeps; a project package (.zip or .cprj) is
    /// that folder zipped.
    /// </summary>
    public static class External
    {
        /// <summary>
        /// The folder the current task's files go to, and the current project's folder.
        /// </summary>
        public static string TaskPath { get; private set; }
        public static string CurPath { get; private set; }

        /// <summary>
        /// Settings loaded with the opened project ("key=value" lines).
        /// </summary>
        public static Dictionary<string, string> CameraInnerPara { get; private set; }
        public static Dictionary<string, string> SurveyMissionConfig { get; private set; }

        public static string GetPrjPath(string name)
        {
            return Path.Combine(Path.GetFullPath(ExchangeConstant.TMP), name) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The project's state, or null when there is no such project.
        /// </summary>
        public static PrjConfig GetPrjConfig(string name)
        {
            return Directory.Exists(GetPrjPath(name)) ? new PrjConfig(GetPrjPath(name)) : null;
        }

        /// <summary>
        /// A listed project that PrjAdmin does not hold yet is read from its folder and added.
        /// </summary>
        public static void AppendPrj(string name)
        {
            if (PrjAdmin.Find(name) == null && Directory.Exists(GetPrjPath(name)))
                PrjAdmin.Add(new PrjItem(new DirectoryInfo(GetPrjPath(name)), true));
        }

        /// <summary>
        /// Writes the current project when it has changes waiting.
        /// </summary>
        public static void SetPrjStatus()
        {
            if (PrjAdmin.CurItem != null && PrjAdmin.CurItem.flag_save)
                PrjAdmin.CurItem.Save();
        }

        public static void OpenPrj(string name)
        {
            AppendPrj(name);
            PrjAdmin.CurItem = PrjAdmin.Find(name);
            FmPrjBrowser.CurPrjName = GetPrjPath(name).TrimEnd(Path.DirectorySeparatorChar);
        }

        public static void SetTaskPath(string path) => TaskPath = path;

        public static void SetPrjCurPath(string prj) => CurPath = prj;

        /// <summary>
        /// Unpacks the POS logs still zipped in the project's POS folder.
        /// </summary>
        public static void MigratePosinfo(string prjPath)
        {
            var pos = Path.Combine(prjPath, "POS");
            if (!Directory.Exists(pos))
                return;
            foreach (var zip in Directory.GetFiles(pos, "*.log.zip"))
            {
                ZipUtil.UnZipFolder(zip, pos);
                File.Delete(zip);
            }
        }

        public static void CopyTree(string srcPath, string dstPath)
        {
            foreach (var dir in Directory.GetDirectories(srcPath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(srcPath, dstPath));
            Directory.CreateDirectory(dstPath);
            foreach (var file in Directory.GetFiles(srcPath, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(srcPath, dstPath), true);
        }

        /// <summary>
        /// The copy of the opened project in the folder of newName becomes a project of that name.
        /// </summary>
        public static void RenamePrj(string newName)
        {
            var copy = PrjAdmin.CopyItem(PrjAdmin.CurItem);
            foreach (var file in new DirectoryInfo(GetPrjPath(newName)).GetFiles(copy.Name + ".*"))
                file.Delete();
            copy.Name = newName;
            copy.Guid = Guid.Empty;
            copy.CreateTime = default(DateTime);
            PrjAdmin.Add(copy);
        }

        public static void SetPrjName(string oldName, string newName)
        {
            AppendPrj(oldName);
            var item = PrjAdmin.Find(oldName);
            item.Name = newName;
            item.Rename(oldName, out _);
        }

        /// <summary>
        /// The project card's rename: an empty or unchanged name keeps the old one; a name with one
        /// of specChars, or one a project has already, is refused with refuse's message and keeps
        /// the old one. Returns the project's name after it.
        /// </summary>
        public static string SetPrjName(string oldName, string newName, string specChars, Action<string> refuse)
        {
            newName = newName.Trim();
            if (newName == "" || newName == oldName)
                return oldName;
            if (newName.IndexOfAny(specChars.ToCharArray()) >= 0)
                refuse("工程名称包含非法字符: " + specChars);
            else if (PrjAdmin.Find(newName) != null || Directory.Exists(GetPrjPath(newName)))
                refuse("工程已存在: " + newName);
            else
            {
                SetPrjName(oldName, newName);
                return newName;
            }
            return oldName;
        }

        /// <summary>
        /// The project is no longer the opened one.
        /// </summary>
        public static void DelConfig(string name)
        {
            if (PrjAdmin.CurItem?.Name != name)
                return;
            PrjAdmin.CurItem = null;
            FmPrjBrowser.CurPrjName = null;
        }

        /// <summary>
        /// The settings loaded with the project are dropped.
        /// </summary>
        public static void DelConfigAll(string name)
        {
            if (CurPath != name)
                return;
            CameraInnerPara = null;
            SurveyMissionConfig = null;
        }

        public static void DelPrj(string name)
        {
            AppendPrj(name);
            if (PrjAdmin.Find(name) != null)
                PrjAdmin.Delete(PrjAdmin.Find(name));
        }

        public static void ExportPrj(string path, PrjItem item)
        {
            if (File.Exists(path))
                File.Delete(path);
            ZipFile.CreateFromDirectory(GetPrjPath(item.Name), path, CompressionLevel.Optimal, true);
        }

        /// <summary>
        /// Unpacks a project package into the projects folder and adds the project; false when a
        /// project of its name is there already.
        /// </summary>
        public static bool ImportPrj(string file)
        {
            string name;
            using (var zip = ZipFile.OpenRead(file))
                name = zip.Entries.Select(e => e.FullName.Split('/', '\\')[0]).FirstOrDefault();
            if (string.IsNullOrEmpty(name) || Directory.Exists(GetPrjPath(name)))
                return false;
            ZipUtil.UnZipFolder(file, Path.GetFullPath(ExchangeConstant.TMP));
            AppendPrj(name);
            return true;
        }

        public static void LoadCameraInnerPara(string path) => CameraInnerPara = ReadIni(path);

        public static void LoadSurveyMissionConfig(string path) => SurveyMissionConfig = ReadIni(path);

        internal static Dictionary<string, string> ReadIni(string path)
        {
            return File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(kv => kv.Length == 2)
                .GroupBy(kv => kv[0].Trim()).ToDictionary(g => g.Key, g => g.Last()[1].Trim());
        }
    }

    /// <summary>
    /// A project's folder state: whether its POS logs are downloaded.
    /// </summary>
    public class PrjConfig
    {
        public PrjConfig(string prjPath)
        {
            var pos = Path.Combine(prjPath, "POS");
            PosDowned = Directory.Exists(pos) && Directory.GetFiles(pos, "*.log").Length > 0;
        }

        public bool PosDowned { get; }
    }
}
