namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Spins the Aln board's motors at the given outputs (0 stops one).
    /// </summary>
    public class PkgAlnAcceptanceMotor : PkgAcceptance
    {
        public PkgAlnAcceptanceMotor() : base(0x18)
        {
        }

        public VenX8Ext4 Motor = new VenX8Ext4();

        protected override void Write(System.IO.BinaryWriter writer) => Motor.Write(writer);
    }
}
