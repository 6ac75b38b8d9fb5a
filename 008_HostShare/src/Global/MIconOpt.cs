namespace HostShare.Global
{
    /// <summary>
    /// Size of the map's icons against their drawn size.
    /// </summary>
    public static class MIconOpt
    {
        public static double IconScale { get; set; } = 1.0;
    }
}
