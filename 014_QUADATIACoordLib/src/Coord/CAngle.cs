namespace QUADATIA.Coord
{
    /// <summary>
    /// 角度格式
    /// </summary>
    public static class CAngle
    {
        /// <summary>
        /// 十进制度转 度:分:秒 文本
        /// </summary>
        public static void DegToDegMinSec(double dAngle, out string str)
        {
            str = QUADATIA.CoordLib.Coord.Radian2DMS(1, dAngle * System.Math.PI / 180.0, false, false);
        }
    }
}
