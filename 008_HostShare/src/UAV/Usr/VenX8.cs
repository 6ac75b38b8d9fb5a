namespace HostShare.UAV.Usr
{
    /// <summary>
    /// The eight channel values (motor outputs or sampled readings).
    /// </summary>
    public class VenX8 : UsrData
    {
        public float Ven0, Ven1, Ven2, Ven3, Ven4, Ven5, Ven6, Ven7;
    }
}
