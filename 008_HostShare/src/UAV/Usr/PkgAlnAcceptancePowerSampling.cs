namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Checks the Aln board's power channels against voltage and current targets.
    /// </summary>
    public class PkgAlnAcceptancePowerSampling : PkgAcceptance
    {
        public PkgAlnAcceptancePowerSampling() : base(0x17)
        {
        }

        public Ven4P PowerVoltage = new Ven4P();

        protected override void Write(System.IO.BinaryWriter writer) => PowerVoltage.Write(writer);
    }
}
