namespace Planner
{
    /// <summary>
    /// A multi-rotor aircraft of the UAV table.
    /// </summary>
    public class Multicopter
    {
        public FlightParam FlightParam { get; set; }
    }
}
