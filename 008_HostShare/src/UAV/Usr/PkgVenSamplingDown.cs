namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Starts sampling the Ven board's channels with the power down.
    /// </summary>
    public class PkgVenSamplingDown : UsrPkg
    {
        public PkgVenSamplingDown() : base(0x02)
        {
        }
    }
}
