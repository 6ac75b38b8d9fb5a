namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Key of the raw voltage last read from a battery channel: the entry of this name in the board's configuration.
    /// </summary>
    public class CurrentVoltage
    {
    }
}
