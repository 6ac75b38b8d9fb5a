namespace Component.HostData
{
    /// <summary>
    /// Stop bits of a serial port (UObjGPSSetting.StopBit).
    /// </summary>
    public enum StopBitsType : byte
    {
        BIT1, BIT2
    }
}
