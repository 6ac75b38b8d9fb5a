namespace HostShare.Mission
{
    /// <summary>
    /// Whether the main window shows its background image; a browser hides it while open.
    /// </summary>
    public static class MetroBackgroundCtrl
    {
        public static bool BackGroundImageVisible = true;
    }
}
