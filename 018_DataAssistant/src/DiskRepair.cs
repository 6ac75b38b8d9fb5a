using System;
using System.Collections.Generic;
using System.IO;

namespace DataAssistant
{
    /// <summary>
    /// Repairs names a camera card's file system can't keep: names that end in a dot and names
    /// that start with a space.
    /// </summary>
    public static class DiskRepair
    {
        /// <summary>
        /// On each given root and every folder below it (or the root alone), renames names that end
        /// in a dot and names that start with a space. Where the repaired name is taken, the file or
        /// folder with the broken name is deleted instead.
        /// </summary>
        public static void DeleteRe(List<string> dirDisk, Action<string> ShowMessage, SearchOption searchOption = SearchOption.AllDirectories)
        {
            foreach (string dirStr in dirDisk)
            {
                DirectoryInfo   thisDir = new DirectoryInfo(dirStr);
                FileInfo[]      files   = thisDir.GetFiles("*.*", searchOption);
                DirectoryInfo[] dirs    = thisDir.GetDirectories("*.*", searchOption);
                foreach (FileInfo file in files)
                {
                    // Every dot in a trailing-dot name becomes an underscore, so "a.b." becomes
                    // "a_b_".
                    if (file.Extension == "" && file.Name.IndexOf('.') >= 0)
                    {

                        ShowMessage($"修正 : {file.Name} -> {file.Name.Replace('.', '_')}...");
                        string fn = Path.Combine(file.DirectoryName, file.Name);
                        string nn = Path.Combine(file.DirectoryName, file.Name.Replace('.', '_'));
                        if (File.Exists(nn))
                        {
                            //******************* delete
                            file.Delete();
                        }
                        else File.Move(fn, nn);
                    }
                    if (file.Name.Substring(0, 1) == " ")
                    {
                        ShowMessage($"修正 : {file.Name} -> {file.Name.Trim()}...");
                        string fn = Path.Combine(file.DirectoryName, file.Name);
                        string nn = Path.Combine(file.DirectoryName, file.Name.Trim());
                        if (File.Exists(nn))
                        {
                            //******************* delete
                            file.Delete();
                        }
                        else File.Move(fn, nn);
                    }
                }
                foreach (DirectoryInfo dir in dirs)
                {
                    // Folders that start with a space are trimmed without a status message.
                    if (dir.Name.Substring(0, 1) == " ")
                    {
                        string fn = Path.Combine(dir.Parent?.FullName, dir.Name);
                        string nn = Path.Combine(dir.Parent?.FullName, dir.Name.Trim());
                        if (Directory.Exists(nn))
                        {
                            dir.Delete(true);
                        }
                        else Directory.Move(fn, nn);
                    }
                }
            }
        }
    }
}
