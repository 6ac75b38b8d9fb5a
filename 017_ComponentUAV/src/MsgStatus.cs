namespace Component.UAV
{
    /// <summary>
    /// The outcome of a transaction as the byte Status.Code gives it, for the pages and logs that
    /// take it so.
    /// </summary>
    public enum MsgStatus : byte
    {
        MST_SUCCESS = 0x01,
        FC_FAILED = 0x02,
        TRANSACT_Timeout = 0x03
    }
}
