/*
 * Recursive helpers that empty, delete and copy folder trees, plus a check that a name has none of
 * the characters the platform reports as invalid in paths or file names. ClearFolder and
 * DeleteFolder both remove everything inside a directory but leave the directory itself.
 * ClearFolder and CopyDirectory take a list of bare file names to skip, matched against
 * FileInfo.Name, and apply it only in the top directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Updater
{
    public static class FileUtils
    {
        public static void ClearFolder(string dir, List<string> skipFile = null)
        {
            foreach (var item in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(item))
                {
                    var file = new FileInfo(item);
                    // Skip names are compared case-sensitively against the bare name, so "App.exe"
                    // in the list does not protect "app.exe".
                    if (skipFile != null && skipFile.Contains(file.Name))
                    {
                        continue;
                    }

                    // Clears a read-only flag first because File.Delete throws on read-only files;
                    // resetting to Normal also drops any other attributes the file had.
                    if (file.Attributes.ToString().ToLower().Contains("readonly"))
                    {
                        file.Attributes = FileAttributes.Normal;
                    }

                    File.Delete(item);
                }
                else
                {
                    DirectoryInfo subDir = new DirectoryInfo(item);
                    if (subDir.GetFileSystemInfos().Length != 0)
                    {
                        // The recursive call gets no skip list, so matching names inside
                        // subfolders are deleted, and Directory.Delete below needs the subfolder
                        // to be empty.
                        ClearFolder(subDir.FullName);
                    }

                    Directory.Delete(item);
                }
            }
        }

        public static void DeleteFolder(string dir)
        {
            foreach (var item in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(item))
                {
                    var file = new FileInfo(item);
                    if (file.Attributes.ToString().ToLower().Contains("readonly"))
                    {
                        file.Attributes = FileAttributes.Normal;
                    }

                    File.Delete(item);
                }
                else
                {
                    // Empties the subfolder first because Directory.Delete without the recursive
                    // flag fails on a non-empty directory.
                    DeleteFolder(item);
                    Directory.Delete(item);
                }
            }
        }

        public static bool IsValidFileName(string fileName)
        {
            bool result = true;

            char[] invalidPathChars = Path.GetInvalidPathChars();
            char[] invalidFileNameChar = Path.GetInvalidFileNameChars();

            if (string.IsNullOrEmpty(fileName))
            {
                result = false;
            }
            else
            {
                foreach (var ch in invalidPathChars)
                {
                    if (fileName.IndexOf(ch) >= 0)
                    {
                        result = false;
                        break;
                    }
                }

                foreach (var ch in invalidFileNameChar)
                {
                    if (fileName.IndexOf(ch) >= 0)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }
    

        public static bool CopyDirectory(string srcPath, string desPath, bool overwrite, List<string> skipFile = null)
        {
            bool result = true;

            try
            {
                // A trailing separator is added so names can be joined by plain concatenation
                // below, e.g. C:\src becomes C:\src\ and a file a.txt is copied to the destination
                // path plus a.txt.
                srcPath = srcPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? srcPath : srcPath + Path.DirectorySeparatorChar;
                desPath = desPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? desPath : desPath + Path.DirectorySeparatorChar;

                if (Directory.Exists(srcPath))
                {
                    if (!Directory.Exists(desPath))
                    {
                        Directory.CreateDirectory(desPath);
                    }

                    foreach (string fileName in Directory.GetFiles(srcPath))
                    {
                        FileInfo file = new FileInfo(fileName);
                        if (skipFile != null && skipFile.Contains(file.Name))
                        {
                            continue;
                        }

                        file.CopyTo(desPath + file.Name, overwrite);
                    }

                    foreach (string subDirName in Directory.GetDirectories(srcPath))
                    {
                        DirectoryInfo subDir = new DirectoryInfo(subDirName);
                        // Subfolders are copied without the skip list; a failed subfolder makes
                        // the whole result false, but the loop goes on with the rest.
                        if (CopyDirectory(subDirName, desPath + subDir.Name, overwrite) == false)
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                // Any exception, such as an existing target file when overwrite is false, stops
                // the copy where it was and returns false; files already copied stay in place.
                result = false;
            }

            return result;
        }
    }
}
