namespace Component.Share
{
    /// <summary>
    /// Static, so it can't be instantiated; members are reached through the type name.
    /// </summary>
    public static class TimeUtils
    {
        /// <summary>
        /// The local time now as yyyyMMddHHmmss, the stamp file names carry.
        /// </summary>
        public static string GetNowTimeString() => System.DateTime.Now.ToString("yyyyMMddHHmmss");
    }
}
