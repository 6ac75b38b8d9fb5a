namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 常数
    /// </summary>
    public static class Saint
    {
        /// <summary>
        /// Same value as System.Math.PI. The degree and radian conversions in this library use it.
        /// </summary>
        public const double PI = System.Math.PI;
    }
}
