namespace QUADATIABasic
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public static class TypeConvertor
    {
        /// <summary>
        /// 度分秒文本（d:m:s 或十进制度）转弧度，不能解析时 Angle 为 0 并返回 false
        /// </summary>
        public static bool DMSStringPraseToAngle(string str, out double Angle)
        {
            try
            {
                Angle = QUADATIA.CoordLib.Coord.DMSParser(1, str);
                return true;
            }
            catch (System.FormatException)
            {
                Angle = 0;
                return false;
            }
        }
    }
}
