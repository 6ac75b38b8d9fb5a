using System.IO;
using System.IO.Compression;

namespace HostShare.Comm
{
    public static class ZipUtil
    {
        /// <summary>
        /// Extracts every entry of the zip into the folder, replacing files that are there.
        /// </summary>
        public static void UnZipFolder(string zipFile, string folder)
        {
            using (var zip = ZipFile.OpenRead(zipFile))
                foreach (var entry in zip.Entries)
                {
                    var path = Path.Combine(folder, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    if (entry.Name.Length > 0)
                        entry.ExtractToFile(path, true);
                }
        }
    }
}
