namespace Component.UAV
{
    /// <summary>
    /// Direction of a transaction: it writes to the aircraft or reads from it.
    /// </summary>
    public enum TransType
    {
        SEND,
        RECV
    }
}
