namespace HostShare.Mission
{
    /// <summary>
    /// The project the browser opened: its folder, and the description a new project starts with.
    /// </summary>
    public static class FmPrjBrowser
    {
        public static string CurPrjName;
        public static string PrjDesc;
    }
}
