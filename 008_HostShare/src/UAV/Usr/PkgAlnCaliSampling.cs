namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Samples the Aln board's channels with the calibration in force.
    /// </summary>
    public class PkgAlnCaliSampling : UsrPkg
    {
        public PkgAlnCaliSampling() : base(0x15)
        {
        }
    }
}
