using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CCIndex
{
    /// <summary>
    /// POS records from the index file read last (FileFetch) or from the POS files (*.TXT) of a
    /// photo folder, and the photos of the strip folders with their records.
    /// </summary>
    public static class FileGet
    {
        /// <summary>
        /// The records of the index file; X, Y and Z are in the coordinate system epsg when the
        /// file gives them.
        /// </summary>
        public static List<PosInfo> GetPosInfoList(string epsg)
        {
            return PosFileOp.ReadPos(FileFetch.Lines, FileFetch.InputFile);
        }

        /// <summary>
        /// The records of every *.TXT below dir, file by file, numbered from 1.
        /// </summary>
        public static List<PosInfo> GetPosInfoListFromDir(string dir, string epsg)
        {
            List<PosInfo> list = Directory.GetFiles(dir, "*.TXT", SearchOption.AllDirectories).OrderBy(f => f, new MyFileNameCompare())
                .SelectMany(f => PosFileOp.ReadPos(File.ReadAllLines(f), f)).ToList();
            for (int i = 0; i < list.Count; i++) list[i].Index = i + 1;
            return list;
        }

        /// <summary>
        /// Per strip folder, its photos (*.jpg) in name order, each with its POS record (same last
        /// five digits): MmCenterX latitude, MmCenterY longitude, MmCenterZ height, the record's
        /// X and Y as OriginalCenterX/Y, its number as CaptureOrder.
        /// </summary>
        public static Dictionary<string, List<IndexFile>> GetDirPhotoList(List<string> dirs, List<PosInfo> posList)
        {
            Dictionary<string, PosInfo> byKey = (posList ?? new List<PosInfo>()).Where(p => PosFileOp.Last5(p.ImgId) != null)
                .GroupBy(p => PosFileOp.Last5(p.ImgId)).ToDictionary(g => g.Key, g => g.First());
            Dictionary<string, List<IndexFile>> photos = new Dictionary<string, List<IndexFile>>();
            foreach (string dir in dirs)
            {
                List<IndexFile> files = IndexFileDeal.GetThisFolderFileList(dir, 0)
                    .Where(f => f.Name.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f.Name, new MyFileNameCompare()).ToList();
                for (int i = 0; i < files.Count; i++)
                {
                    IndexFile file = files[i];
                    file.FileNo = Path.GetFileNameWithoutExtension(file.Name);
                    file.Id = file.FileNo;
                    file.Sort = i;
                    string key = PosFileOp.Last5(file.Name);
                    if (key == null || !byKey.TryGetValue(key, out PosInfo pos)) continue;
                    file.MmCenterX = pos.Lat;
                    file.MmCenterY = pos.Lng;
                    file.MmCenterZ = pos.Height;
                    file.OriginalCenterX = pos.X;
                    file.OriginalCenterY = pos.Y;
                    file.CaptureOrder = pos.Index;
                }
                photos[dir] = files;
            }
            return photos;
        }
    }
}
