namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Samples the Aln board's power channels with the power down.
    /// </summary>
    public class PkgAlnPowerSamplingDown : UsrPkg
    {
        public PkgAlnPowerSamplingDown() : base(0x14)
        {
        }
    }
}
