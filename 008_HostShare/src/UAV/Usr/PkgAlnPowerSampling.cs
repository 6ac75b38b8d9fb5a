namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Samples the Aln board's power channels at their references; the answer is Received.
    /// </summary>
    public class PkgAlnPowerSampling : PkgPowerSampling
    {
        public PkgAlnPowerSampling() : base(0x13)
        {
        }
    }
}
