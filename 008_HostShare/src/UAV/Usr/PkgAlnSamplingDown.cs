namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Starts sampling the Aln board's channels with the power down.
    /// </summary>
    public class PkgAlnSamplingDown : UsrPkg
    {
        public PkgAlnSamplingDown() : base(0x12)
        {
        }
    }
}
