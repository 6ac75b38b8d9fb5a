namespace Component.HostData
{
    /// <summary>
    /// Parity of a serial port (UObjGPSSetting.Parity).
    /// </summary>
    public enum ParityType : byte
    {
        NONE, ODD, EVEN, MARK, SPACE
    }
}
