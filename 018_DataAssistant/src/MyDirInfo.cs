using System;
using System.IO;

namespace DataAssistant
{
    /// <summary>
    /// Disk checks before a repair.
    /// </summary>
    public static class MyDirInfo
    {
        /// <summary>
        /// Walks every folder and file of the disk; false when the disk is not ready or a part of
        /// its file system can't be read.
        /// </summary>
        public static bool Scan(string disk)
        {
            try
            {
                var root = new DirectoryInfo(disk);
                root.GetFiles("*.*", SearchOption.AllDirectories);
                root.GetDirectories("*.*", SearchOption.AllDirectories);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                ZDebug.Print(ex);
                return false;
            }
        }
    }
}
