namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Samples the Ven board's power channels at their references; the answer is Received.
    /// </summary>
    public class PkgVenPowerSampling : PkgPowerSampling
    {
        public PkgVenPowerSampling() : base(0x03)
        {
        }
    }
}
