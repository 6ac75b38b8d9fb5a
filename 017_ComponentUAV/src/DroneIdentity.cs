namespace Component.UAV
{
    /// <summary>
    /// Which drone: serial number and instance.
    /// </summary>
    public class DroneIdentity
    {
        public uint SN { get; set; }

        public ushort InstId { get; set; }
    }
}
