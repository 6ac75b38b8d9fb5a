namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Checks the Ven board's power channels against voltage and current targets.
    /// </summary>
    public class PkgVenAcceptancePowerSampling : PkgAcceptance
    {
        public PkgVenAcceptancePowerSampling() : base(0x07)
        {
        }

        public Ven12P PowerVoltage = new Ven12P();

        protected override void Write(System.IO.BinaryWriter writer) => PowerVoltage.Write(writer);
    }
}
