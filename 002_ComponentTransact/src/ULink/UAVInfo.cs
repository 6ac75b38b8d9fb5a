namespace Component.ULink
{
    /// <summary>
    /// What a waypoint read names its aircraft by: its number on the link.
    /// </summary>
    public class UAVInfo
    {
        public uint MAV_ID { get; set; }
    }
}
