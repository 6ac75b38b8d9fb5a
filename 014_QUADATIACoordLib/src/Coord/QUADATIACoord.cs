namespace QUADATIA.Coord
{
    /// <summary>
    /// 坐标文本
    /// </summary>
    public static class QUADATIACoord
    {
        /// <summary>
        /// 经纬度文本（度:分:秒 或十进制度，可带 N/S/E/W）转十进制度
        /// </summary>
        public static double szToValue(string str, bool isLng)
        {
            return QUADATIA.CoordLib.Coord.GetRadian(1, str, !isLng) * 180.0 / System.Math.PI;
        }
    }
}
