using System.Collections.Generic;
using System.IO;

namespace CCIndex
{
    public partial class IndexFileDeal
    {
        /// <summary>
        /// Adds the files of path, then those of its subfolders down to dirCount levels, each with
        /// its name, size, full path, creation time, folder and parent folder.
        /// </summary>
        public static void GetFolder(string path, ref List<IndexFile> list, int dirCount)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            foreach (FileInfo file in dir.GetFiles())
            {
                list.Add(new IndexFile(file.Name, file.Length, file.FullName, file.CreationTime, dir.Name, dir.Parent?.FullName ?? ""));
            }
            if (dirCount <= 0) return;
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                GetFolder(sub.FullName, ref list, dirCount - 1);
            }
        }
    }
}
