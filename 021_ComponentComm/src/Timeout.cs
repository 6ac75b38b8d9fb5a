namespace Component.Comm
{
    /// <summary>
    /// Port Timeouts (ms)
    /// </summary>
    internal static class Timeout
    {
        /// <summary>
        /// Receive Timeout
        /// </summary>
        public const int Recv = 1000;
    }
}
