namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Checks the Aln board's first power channel against a voltage (Ven0) and a current (Ven1) target.
    /// </summary>
    public class PkgAlnAcceptanceSampling : PkgAcceptance
    {
        public PkgAlnAcceptanceSampling() : base(0x16)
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
