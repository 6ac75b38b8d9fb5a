namespace Component.Utility
{
    /// <summary>
    /// What a log read (LinkDef.SubLogCmd.ReadAPI) asks for, sent as TLV: the operation, the part
    /// of the log files, and the address of the first log.
    /// </summary>
    public class SubData_LogMeta : TLVBase
    {
        public enum blockOption : byte
        {
            Read = 1
        }

        public enum fileOption : byte
        {
            Meta = 1
        }

        public blockOption Option;
        public fileOption FileOption;
        public uint Addr;
    }
}
