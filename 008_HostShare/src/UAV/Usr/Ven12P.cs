namespace HostShare.UAV.Usr
{
    /// <summary>
    /// The voltage and current targets of the board's power channels 1 and 2 (Ven).
    /// </summary>
    public class Ven12P : UsrData
    {
        public float Ven0, Ven1;
    }
}
