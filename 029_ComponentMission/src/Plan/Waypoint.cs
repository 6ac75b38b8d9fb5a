namespace Component.Mission.Plan
{
    /// <summary>
    /// A mission item as read back from the aircraft: one command frame.
    /// </summary>
    public class Waypoint : FlyCmdItem
    {
        /// <summary>Whether it comes as a whole 36-byte frame, not the 24-byte one.</summary>
        public bool Geocoded { get; set; }
    }
}
