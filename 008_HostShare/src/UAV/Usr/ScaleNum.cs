namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Key of the number of decimal places the scale is shifted by: the entry of this name in the board's configuration.
    /// </summary>
    public class ScaleNum
    {
    }
}
