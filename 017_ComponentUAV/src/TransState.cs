namespace Component.UAV
{
    /// <summary>
    /// A snapshot of a transaction's progress: status, direction, phase, seconds since it was
    /// posted, share done (0..1), bytes sent, bytes expected, bytes received and kB/s.
    /// </summary>
    public class TransState
    {
        public Status State { get; internal set; }

        public TransType Type { get; internal set; }

        public TransEvent Event { get; internal set; }

        public double Cost { get; internal set; }

        public double Percent { get; internal set; }

        public long SendBytes { get; internal set; }

        public long Bytes { get; internal set; }

        public long MarkBytes { get; internal set; }

        public double Speed { get; internal set; }
    }
}
