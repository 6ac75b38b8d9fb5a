using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CCIndex
{
    /// <summary>
    /// POS files and the pairing of photos with their records. A POS line holds ImgId, time, Lng,
    /// Lat, height and optionally X, Y, Z, separated by blanks, tabs or commas; lines that don't
    /// parse (headers, '#' lines) are passed over. A photo and a record belong together when the
    /// last five digits of the photo's name and of the record's ImgId are the same.
    /// </summary>
    public static class PosFileOp
    {
        public static List<PosInfo> GetPosInfo(PosFileColumnSetting setting, string posFile, int timeUnit)
        {
            if (!File.Exists(posFile)) return null;
            List<PosInfo> list = ReadPos(File.ReadAllLines(posFile, Encoding.UTF8), posFile);
            return list.Count == 0 ? null : list;
        }

        internal static List<PosInfo> ReadPos(IEnumerable<string> lines, string path)
        {
            List<PosInfo> list = new List<PosInfo>();
            foreach (string line in lines)
            {
                if (line.TrimStart().StartsWith("#")) continue;
                string[] f = IndexFunc.PosFileDataFormat(new[] { line });
                if (f.Length < 5 || !Number(f[2], out double lng) || !Number(f[3], out double lat) || !Number(f[4], out double height)) continue;
                PosInfo pos = new PosInfo
                {
                    ImgId = Path.GetFileNameWithoutExtension(f[0]),
                    Name = f[0],
                    Path = path,
                    Lng = lng,
                    Lat = lat,
                    Height = height,
                    Z = height,
                    IsValid = true,
                    Index = list.Count + 1
                };
                if (Number(f[1], out double time)) pos.PosTime = (long)time;
                else if (DateTime.TryParse(f[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime when)) pos.DateTime = when;
                if (f.Length >= 8 && Number(f[5], out double x) && Number(f[6], out double y) && Number(f[7], out double z))
                {
                    pos.X = x;
                    pos.Y = y;
                    pos.Z = z;
                }
                list.Add(pos);
            }
            return list;
        }

        private static bool Number(string text, out double value) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        /// <summary>
        /// The last five digits of a name ("DSC00123.JPG" gives "00123"); null without digits.
        /// </summary>
        internal static string Last5(string name)
        {
            string digits = new string(Path.GetFileNameWithoutExtension(name ?? "").Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? null : digits.Substring(Math.Max(0, digits.Length - 5));
        }

        /// <summary>
        /// True when a photo of the first camera has no POS record, so such photos are passed over.
        /// </summary>
        public static bool IfExistsJumpNoPos(List<PosInfo> posList, List<IndexFile> zhengList)
        {
            HashSet<string> keys = new HashSet<string>(posList.Select(p => Last5(p.ImgId)).Where(k => k != null));
            return zhengList.Any(f => !keys.Contains(Last5(f.Name)));
        }

        /// <summary>
        /// The POS record of a photo: by its name, or else by the photo of the first camera taken at
        /// the same point (same ThisIndex). With confirm, a name that fits more than one record
        /// gives none.
        /// </summary>
        public static PosInfo GetPositionInfoByTimePoint(IndexFile photo, List<PosInfo> posList, List<IndexFile> zhengList, bool confirm)
        {
            PosInfo Find(string name)
            {
                string key = Last5(name);
                List<PosInfo> found = posList.Where(p => key != null && Last5(p.ImgId) == key).ToList();
                return found.Count == 0 || confirm && found.Count > 1 ? null : found[0];
            }

            return Find(photo.Name) ?? (zhengList.Contains(photo) ? null : Find(zhengList.FirstOrDefault(f => f.ThisIndex == photo.ThisIndex)?.Name));
        }

        /// <summary>
        /// The record as the photo gets it: under the photo's new name, in the position of the
        /// record, with the time in seconds (timeUnit 2: the file's time is in milliseconds).
        /// </summary>
        public static PosInfo GetPosInfoByKind(string currentCamera, PosInfo pos, IndexFile photo, int fromPosFileIndex,
            List<IndexFile> lookList, int posType, int timeUnit)
        {
            string name = string.IsNullOrEmpty(photo.NewName) ? photo.Name : photo.NewName;
            return new PosInfo
            {
                ImgId = Path.GetFileNameWithoutExtension(name),
                Name = name,
                Path = pos.Path,
                Index = fromPosFileIndex < 0 ? pos.Index : fromPosFileIndex,
                Lng = pos.Lng,
                Lat = pos.Lat,
                Height = pos.Height,
                X = pos.X,
                Y = pos.Y,
                Z = pos.Z,
                G = pos.G,
                PosTime = pos.PosTime,
                LastTs = timeUnit == 2 ? pos.PosTime / 1000.0 : pos.PosTime,
                DateTime = pos.DateTime,
                IsValid = pos.IsValid
            };
        }

        /// <summary>
        /// Writes the POS file with attitude: a header line, then per photo (by new name) its new
        /// name, X, Y, Z, Omega, Phi and Kappa, tab-separated, invariant numbers.
        /// </summary>
        public static void WriteNewPosFile(string posFile, List<IndexFile> reList, CameraSetting cs)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(posFile));
            IEnumerable<string> lines = reList.Where(f => f.NewPos != null).OrderBy(f => f.NewName, StringComparer.Ordinal)
                .Select(f => string.Join("\t", f.NewName,
                    Text(f.NewPos.X), Text(f.NewPos.Y), Text(f.NewPos.Z), Text(f.NewPos.Omega), Text(f.NewPos.Phi), Text(f.NewPos.Kappa)));
            File.WriteAllLines(posFile, new[] { "#ImgId\tX\tY\tZ\tOmega\tPhi\tKappa" }.Concat(lines), Encoding.UTF8);
        }

        private static string Text(double value) => value.ToString("0.######", CultureInfo.InvariantCulture);
    }
}
