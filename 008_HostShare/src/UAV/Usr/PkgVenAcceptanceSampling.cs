namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Checks the Ven board's first power channel against a voltage (Ven0) and a current (Ven1) target.
    /// </summary>
    public class PkgVenAcceptanceSampling : PkgAcceptance
    {
        public PkgVenAcceptanceSampling() : base(0x06)
        {
        }

        public float Ven0;
        public float Ven1;

        protected override void Write(System.IO.BinaryWriter writer)
        {
            writer.Write(Ven0);
            writer.Write(Ven1);
        }
    }
}
