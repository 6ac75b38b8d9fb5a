namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Channels of the board's configuration: battery voltages Vol0-Vol11, power channels Ven0-Ven3.
    /// </summary>
    public enum EChannel : ushort
    {
        Vol0, Vol1, Vol2, Vol3, Vol4, Vol5, Vol6, Vol7, Vol8, Vol9, Vol10, Vol11,
        Ven0, Ven1, Ven2, Ven3
    }
}
