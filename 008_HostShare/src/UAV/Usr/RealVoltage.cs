namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Key of the real voltage last entered for a battery channel: the entry of this name in the board's configuration.
    /// </summary>
    public class RealVoltage
    {
    }
}
