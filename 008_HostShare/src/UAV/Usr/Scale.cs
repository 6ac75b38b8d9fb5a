namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Key of the scale of a battery channel (real voltage = scale x raw / 10000): the entry of this name in the board's configuration.
    /// </summary>
    public class Scale
    {
    }
}
