namespace Component.Utility
{
    /// <summary>
    /// A stretch of a log's data: where it starts and how long it is.
    /// </summary>
    public class DataMap_LogData : TLVBase
    {
        public uint Addr;
        public uint Size;
    }
}
