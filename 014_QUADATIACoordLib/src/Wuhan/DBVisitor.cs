using System.Collections.Generic;
using System.IO;
using QUADATIA.CoordLib;

namespace QUADATIA.Wuhan
{
    /// <summary>
    /// 椭球与格网库：椭球表按 "名称;年份" 查询，格网按文件名（相对程序目录）读取
    /// </summary>
    public static class DBVisitor
    {
        /// <summary>
        /// Keys are matched exactly and case-sensitively as "name;year".
        /// </summary>
        public const string KRID = "Krasovsky;1940";
        public const string WGSID = "WGS84;1984";
        public const string XYGRIDNULL = "XYGRIDNULL";
        public const string OHAGRIDNULL = "OHAGRIDNULL";
        public const string BINGRIDNULL = "BINGRIDNULL";

        // 长半轴, 扁率
        private static readonly Dictionary<string, double[]> m_Ellipsoids = new Dictionary<string, double[]>
        {
            { KRID, new double[] { 6378245.0, 1.0 / 298.3 } },
            { WGSID, new double[] { 6378137.0, 1.0 / 298.257223563 } },
            { "GRS67;1967", new double[] { 6378160.0, 1.0 / 298.247167427 } },
        };

        /// <summary>
        /// 椭球参数 "长半轴;扁率"，库中没有时为 null
        /// </summary>
        public static string GetEllipsoidInfo(string name)
        {
            double[] e;
            if (name == null || !m_Ellipsoids.TryGetValue(name, out e)) return null;
            // "R" keeps round-trip precision, so the values parse back to the same doubles.
            return e[0].ToString("R") + ";" + e[1].ToString("R");
        }

        /// <summary>
        /// 高程/改正格网；空格网名给出不改正的格网，文件不存在时为 null
        /// </summary>
        public static ZHDBINHead GetBHGridByName(string name)
        {
            // These three names need no file. The head returned has no nodes, so Interpolate gives
            // 0 and false.
            if (name == XYGRIDNULL || name == OHAGRIDNULL || name == BINGRIDNULL)
                return new ZHDBINHead { SOURCENAME = name, OBJECTNAME = name, BINFILENAME = "", BINGRIDFILENAME = "" };
            string path = GetPath(name);
            if (path == null) return null;
            return ZHDBINHead.Read(name, path);
        }

        /// <summary>
        /// 平面格网，格式同高程格网
        /// </summary>
        public static ZHDBINHead GetBHXYGridByName(string name)
        {
            // The file layout is the same, so the same reader is used.
            return GetBHGridByName(name);
        }

        /// <summary>
        /// 地方参考面；文件不存在时为不改正的参考面
        /// </summary>
        public static ZHDXYCP26 GetXYCP26ByName(string name)
        {
            string path = GetPath(name);
            // With no file, the result has no base file and type "0".
            if (path == null) return new ZHDXYCP26 { ReferenceFileName = "", reservedrowcolstype = "0" };
            string[] lines = File.ReadAllLines(path);
            // Only the first two lines are read, and a file with fewer lines throws.
            return new ZHDXYCP26 { ReferenceFileName = lines[0], reservedrowcolstype = lines[1] };
        }

        private static string GetPath(string name)
        {
            // Null or empty names count as missing.
            if (string.IsNullOrEmpty(name)) return null;
            // Relative names resolve against the program directory.
            string path = Path.Combine(QUADATIA.CoordLib.Coord.GetAppPath(), name);
            return File.Exists(path) ? path : null;
        }
    }
}
