namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Samples the Ven board's power channels with the power down.
    /// </summary>
    public class PkgVenPowerSamplingDown : UsrPkg
    {
        public PkgVenPowerSamplingDown() : base(0x04)
        {
        }
    }
}
