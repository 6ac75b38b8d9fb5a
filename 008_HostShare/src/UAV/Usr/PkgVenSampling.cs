namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Starts sampling the Ven board's channels.
    /// </summary>
    public class PkgVenSampling : UsrPkg
    {
        public PkgVenSampling() : base(0x01)
        {
        }
    }
}
