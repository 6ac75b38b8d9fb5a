namespace HostShare.UAV
{
    /// <summary>
    /// A replay of a telemetry file: the records of the file and the replay time shown beside them.
    /// </summary>
    public class TlmProc
    {
        public TlmAdmin TlmAdmin { get; } = new TlmAdmin();

        /// <summary>
        /// Seconds since the start of the replay, as the replayer shows them.
        /// </summary>
        public string CurTime { get; set; }
    }
}
