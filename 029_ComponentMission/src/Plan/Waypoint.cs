namespace Component.Mission.Plan
{
    /// <summary>
    /// A mission item as read back from the aircraft: one command frame.
    /// </summary>
    public class Waypoint : FlyCmdItem
    {
    }
}
