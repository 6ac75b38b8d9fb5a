using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HelperForWin32
{
    /// <summary>
    /// Lists the files under a folder and its sub-folders.
    /// </summary>
    public static class FileScanner
    {
        /// <summary>
        /// A relative path is taken from the program's folder; an empty or missing folder gives no
        /// files.
        /// </summary>
        public static IEnumerable<FileInfo> Scan(string path)
        {
            if (string.IsNullOrEmpty(path)) return Enumerable.Empty<FileInfo>();
            var dir = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            return dir.Exists ? dir.EnumerateFiles("*", SearchOption.AllDirectories) : Enumerable.Empty<FileInfo>();
        }
    }
}
