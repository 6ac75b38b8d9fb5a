namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Readings the board sampled at the upper and at the lower reference of each channel.
    /// </summary>
    public class Sampled
    {
        public VenX8 UpperVie;
        public VenX8 LowerVie;
    }
}
