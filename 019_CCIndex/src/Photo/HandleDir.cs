using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace CCIndex
{
    /// <summary>
    /// Files and folders of the photo sets.
    /// </summary>
    public static class HandleDir
    {
        /// <summary>
        /// The camera folders of a photo set.
        /// </summary>
        public static class ListDir
        {
            /// <summary>
            /// The folders under fileList that hold files, in name order; none for a missing folder.
            /// </summary>
            public static List<string> GetDirList(string fileList)
            {
                if (string.IsNullOrEmpty(fileList) || !Directory.Exists(fileList)) return new List<string>();
                return Directory.GetDirectories(fileList).Where(d => Directory.GetFiles(d).Length > 0)
                    .OrderBy(d => d, new MyFileNameCompare()).ToList();
            }

            /// <summary>
            /// The camera of a name: pairs such as "上前" give 上 to a name holding 上 or 前; "" when
            /// no pair fits.
            /// </summary>
            public static string NameToType(string name, string[] pairs)
            {
                string pair = pairs.FirstOrDefault(p => p.Any(c => (name ?? "").Contains(c)));
                return pair == null ? "" : pair.Substring(0, 1);
            }
        }

        /// <summary>
        /// File helpers of the photo work.
        /// </summary>
        public static class my
        {
            /// <summary>
            /// Digits and decimal points only.
            /// </summary>
            public static bool IsNumber(string text)
            {
                return !string.IsNullOrEmpty(text) && text.All(c => char.IsDigit(c) || c == '.');
            }

            /// <summary>
            /// Moves source to target and returns target; the same path is returned as it is, and
            /// an empty or missing source gives "".
            /// </summary>
            public static string ReName(string source, string target)
            {
                return ReName(source, target, true, false);
            }

            /// <summary>
            /// Moves source to target, replacing an existing target when overwrite, creating its
            /// folder when createDir. Returns target, source when the target is taken, and "" when
            /// the source is empty or missing.
            /// </summary>
            public static string ReName(string source, string target, bool overwrite, bool createDir)
            {
                if (string.IsNullOrEmpty(source) || !File.Exists(source)) return "";
                if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase)) return target;
                if (File.Exists(target))
                {
                    if (!overwrite) return source;
                    File.Delete(target);
                }
                if (createDir) Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Move(source, target);
                return target;
            }

            /// <summary>
            /// The MD5 of a file as 32 lower-case hex digits; "" for a missing file.
            /// </summary>
            public static string GetMd5ByFile(string path)
            {
                return File.Exists(path) ? IndexFileDeal.GetFileMd5(path) : "";
            }

            /// <summary>
            /// The check value of a file: its MD5, "Empty" for an empty file, "Error" when it can't
            /// be read.
            /// </summary>
            public static string CreateCheckVal(string path)
            {
                try
                {
                    return new FileInfo(path).Length == 0 ? "Empty" : IndexFileDeal.GetFileMd5(path);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
                {
                    return "Error";
                }
            }

            /// <summary>
            /// Ends the processes of that name that hold the photo files open.
            /// </summary>
            public static void KillUseFiles(string processName)
            {
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
        }
    }
}
