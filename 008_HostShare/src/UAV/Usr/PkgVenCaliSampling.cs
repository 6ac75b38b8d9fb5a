namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Samples the Ven board's channels with the calibration in force.
    /// </summary>
    public class PkgVenCaliSampling : UsrPkg
    {
        public PkgVenCaliSampling() : base(0x05)
        {
        }
    }
}
