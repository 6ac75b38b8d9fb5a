namespace Component.HostData
{
    /// <summary>
    /// Data bits of a serial port (UObjGPSSetting.DataBit).
    /// </summary>
    public enum DataBitsType : byte
    {
        BIT5, BIT6, BIT7, BIT8
    }
}
