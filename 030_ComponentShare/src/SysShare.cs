using System;
using System.Diagnostics;
using System.IO;

namespace Component.Share
{
    /// <summary>
    /// The program's own folders: sub-folders beside the program, and showing a folder in the
    /// system's file browser.
    /// </summary>
    public static class SysShare
    {
        /// <summary>
        /// The full path of the folder of that name beside the program, created when missing.
        /// </summary>
        public static string GetSubdir(string name)
        {
            return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)).FullName;
        }

        /// <summary>
        /// Opens the folder in the file browser.
        /// </summary>
        public static void OpenDir(string path)
        {
            Process.Start("explorer.exe", Path.GetFullPath(path));
        }
    }
}
