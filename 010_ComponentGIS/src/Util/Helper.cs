namespace Component.Util
{
    public static class Helper
    {
        /// <summary>
        /// True only inside the real, licensed application; false until that program says so.
        /// </summary>
        public static bool IsRealApp { get; }
    }
}
