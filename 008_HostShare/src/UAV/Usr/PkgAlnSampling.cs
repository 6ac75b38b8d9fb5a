namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Starts sampling the Aln board's channels.
    /// </summary>
    public class PkgAlnSampling : UsrPkg
    {
        public PkgAlnSampling() : base(0x11)
        {
        }
    }
}
