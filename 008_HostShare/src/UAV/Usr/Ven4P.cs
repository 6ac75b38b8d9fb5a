namespace HostShare.UAV.Usr
{
    /// <summary>
    /// The voltage and current targets of the board's four power channels (Aln).
    /// </summary>
    public class Ven4P : UsrData
    {
        public float Ven0, Ven1, Ven2, Ven3;
    }
}
