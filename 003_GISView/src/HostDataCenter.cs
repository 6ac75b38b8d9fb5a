namespace GISView
{
    /// <summary>
    /// Where the host keeps what it read from the aircraft's board.
    /// </summary>
    public static class HostDataCenter
    {
        public static string BoardPath => BoardDataCtrl.BoardDataPath;
    }
}
