namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Spins the Ven board's motors at the given outputs (0 stops one).
    /// </summary>
    public class PkgVenAcceptanceMotor : PkgAcceptance
    {
        public PkgVenAcceptanceMotor() : base(0x08)
        {
        }

        public VenX8 Motor = new VenX8();

        protected override void Write(System.IO.BinaryWriter writer) => Motor.Write(writer);
    }
}
