namespace HostShare.Global
{
    public static class StyleConvert
    {
        /// <summary>
        /// An ARGB colour as "#AARRGGBB".
        /// </summary>
        public static string Convert(uint argb) => "#" + argb.ToString("X8");
    }
}
