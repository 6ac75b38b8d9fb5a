namespace HostShare.UAV.Usr
{
    /// <summary>
    /// The the four motor outputs of the Aln board.
    /// </summary>
    public class VenX8Ext4 : UsrData
    {
        public float Ven0, Ven1, Ven2, Ven3;
    }
}
