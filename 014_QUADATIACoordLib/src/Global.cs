using System;
using System.Globalization;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 全局缺省参数与文本解析
    /// </summary>
    public static class Global
    {
        // 投影参数缺省值（QUADATIAProjPars.InitPPS）
        public static double m_dMRc = 6378137.0;
        /// <summary>
        /// Together with the semi-major axis above, this matches the WGS84 entry in DBVisitor.
        /// </summary>
        public static double m_dMAc = 1.0 / 298.257223563;
        /// <summary>
        /// Angles here are held in radians: this one is 120°.
        /// </summary>
        public static double m_dMLo = Saint.PI / 180.0 * 120.0;
        public static double m_dMBo = 0.0;
        public static double m_dMNF = 0.0;
        public static double m_dMEF = 0.0;
        public static double m_dME2 = 0.0;
        public static double m_dMNC = 0.0;
        public static double m_dMFE = 500000.0;
        public static double m_dMFN = 0.0;
        public static int m_nMAdd = 0;
        /// <summary>
        /// 25° and 47°, in radians like the other angles here.
        /// </summary>
        public static double m_dM68eLatLowF = Saint.PI / 180.0 * 25.0;
        public static double m_dM48NLatUpper = Saint.PI / 180.0 * 47.0;
        public static int m_nEncrypt = 0;
        public static double m_dEncryptPwd = 0.0;

        /// <summary>
        /// 度与度分秒(dd.mmss)的换算：DMS[0] 为十进制度，DMS[1] 为 dd.mmss
        /// </summary>
        public static readonly DMSFormat[] DMS = { new DMSFormat(false), new DMSFormat(true) };

        /// <summary>
        /// 取 szLine 中以 szSep 分隔的第 nIndex 个字段，没有该字段时为空串
        /// </summary>
        public static void GetWord(string szLine, int nIndex, string szSep, ref string szWord)
        {
            // Empty fields are kept, so in ";;x" with ";" the "x" is at index 2. A null line
            // counts as empty.
            string[] words = (szLine ?? "").Split(new string[] { szSep }, StringSplitOptions.None);
            szWord = nIndex < words.Length ? words[nIndex].Trim() : "";
        }

        /// <summary>
        /// 文本转实数，空串为 0
        /// </summary>
        public static double ToDouble(string str)
        {
            // Null, empty or blank text gives 0. Other text that doesn't parse throws.
            if (string.IsNullOrEmpty(str) || str.Trim().Length == 0) return 0.0;
            return double.Parse(str.Trim());
        }

        public static int ToInt(string str)
        {
            if (string.IsNullOrEmpty(str) || str.Trim().Length == 0) return 0;
            return int.Parse(str.Trim());
        }

        /// <summary>
        /// 角度文本（十进制度或 度:分:秒）转十进制度
        /// </summary>
        public static double ToDegree(string str)
        {
            // DMSParser's result is taken as radians and turned into degrees.
            return Coord.DMSParser(1, str) * 180.0 / Saint.PI;
        }
    }

    /// <summary>
    /// 度分秒格式
    /// </summary>
    public class DMSFormat
    {
        /// <summary>
        /// When false, both conversions return their input unchanged.
        /// </summary>
        private readonly bool m_bPacked;

        public DMSFormat(bool bPacked)
        {
            m_bPacked = bPacked;
        }

        /// <summary>
        /// 十进制度转 dd.mmss，秒保留 nDecimals 位小数
        /// </summary>
        public double Deg2DMS(double dDeg, int nDecimals)
        {
            if (!m_bPacked) return dDeg;
            int sign = dDeg < 0 ? -1 : 1;
            // Total seconds are rounded first so a carry reaches minutes and degrees: 30.99999999°
            // with 2 decimals gives 31.0000, not a seconds value of 60. For example, 30.5° gives
            // 30.30.
            double sec = Math.Round(Math.Abs(dDeg) * 3600.0, nDecimals);
            double d = Math.Floor(sec / 3600.0);
            double m = Math.Floor((sec - d * 3600.0) / 60.0);
            double s = sec - d * 3600.0 - m * 60.0;
            return sign * (d + m / 100.0 + s / 10000.0);
        }

        /// <summary>
        /// dd.mmss 转十进制度
        /// </summary>
        public double DMS2Deg(double dDMS, int nDecimals)
        {
            if (!m_bPacked) return dDMS;
            int sign = dDMS < 0 ? -1 : 1;
            double v = Math.Abs(dDMS);
            double d = Math.Floor(v);
            // Rounding before Floor keeps a value like 30.30 from giving 29 minutes when (v - d) *
            // 100 comes out just under 30.
            double m = Math.Floor(Math.Round((v - d) * 100.0, 8));
            // Seconds keep their fraction: 30.30 gives 30.5°.
            double s = (v - d) * 10000.0 - m * 100.0;
            return sign * (d + m / 60.0 + s / 3600.0);
        }
    }
}
