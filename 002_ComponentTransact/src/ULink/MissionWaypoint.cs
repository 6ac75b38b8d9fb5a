namespace Component.ULink
{
    /// <summary>
    /// A waypoint as a mission read gives it (TransactMission.GetWayPoints): Pack is its
    /// MissionItemPacket.
    /// </summary>
    public class MissionWaypoint
    {
        public byte[] Pack { get; set; }
    }
}
