namespace Planner
{
    /// <summary>
    /// A fixed-wing (or VTOL) aircraft of the UAV table.
    /// </summary>
    public class FixedWing
    {
        public FlightParam FlightParam { get; set; }
    }
}
