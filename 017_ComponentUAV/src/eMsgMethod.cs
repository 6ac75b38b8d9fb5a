namespace Component.UAV
{
    /// <summary>
    /// The header of a message (MessageObj): a request or its answer.
    /// </summary>
    public enum eMsgMethod : byte
    {
        Req = 0,
        Rsp = 1
    }
}
