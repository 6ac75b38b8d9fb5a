using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace HostShare.UAV
{
    /// <summary>
    /// Writes downloaded logs to files: the lines of the table file (when it exists), the flight
    /// controller version as a comment, then the data.
    /// </summary>
    public class LogFileUtil
    {
        /// <summary>
        /// The start time, then one "lat,lng,alt" line per position.
        /// </summary>
        public void UavPosLogToFile(UavPosLogToFileReq req)
        {
            Write(req.Path, Header(req.TblFile, req.Refer)
                .Concat(new[] { req.PosGpsTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) })
                .Concat(req.PosGps.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:F7},{1:F7},{2:F2}", p.Lat, p.Lng, p.Alt))));
        }

        /// <summary>
        /// One line "name,address,protected" for the log.
        /// </summary>
        public void UavBinLogToFile(UavBinLogToFileReq req)
        {
            Write(req.Path, Header(req.TblFile, req.Refer)
                .Concat(new[] { $"{req.FileDescV4.Name},{req.FileDescV4.Addr:X8},{req.FileDescV4.Protect}" }));
        }

        private static IEnumerable<string> Header(string tblFile, string refer)
        {
            return (File.Exists(tblFile) ? File.ReadAllLines(tblFile) : new string[0]).Concat(new[] { "// " + refer });
        }

        private static void Write(string path, IEnumerable<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, lines);
        }
    }
}
