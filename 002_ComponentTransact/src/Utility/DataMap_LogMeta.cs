namespace Component.Utility
{
    /// <summary>
    /// A log's metadata record as the aircraft sends it (Component.UAV.LogMeta.table).
    /// </summary>
    public class DataMap_LogMeta : TLVBase
    {
        public uint Addr;
        public uint Size;
        public byte Year;
        public byte Month;
        public byte Day;
        public byte Hour;
        public byte Minute;
        public byte Second;
        public ushort FileNum;
        public byte Protect;
    }
}
