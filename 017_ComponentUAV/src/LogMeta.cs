namespace Component.UAV
{
    /// <summary>
    /// Metadata of one log on the aircraft, keyed by its address.
    /// </summary>
    public class LogMeta
    {
        /// <summary>
        /// Byte offsets of a metadata record as the aircraft sends it (little-endian): address and
        /// size (uint32), date and time (year since 2000), file number (uint16), protect flag;
        /// Length is the record size.
        /// </summary>
        public enum table
        {
            Addr = 0,
            Size = 4,
            Year = 8,
            Month = 9,
            Day = 10,
            Hour = 11,
            Minute = 12,
            Second = 13,
            FileNum = 14,
            Protect = 16,
            Length = 17
        }

        public string Name { get; set; }

        public uint Addr { get; set; }

        public bool Protect { get; set; }

        /// <summary>
        /// How long the download of this log waits between requests.
        /// </summary>
        public int Delayed { get; set; }
    }
}
