namespace Planner
{
    /// <summary>
    /// How an aircraft flies a route: cruise speed (m/s).
    /// </summary>
    public class FlightParam
    {
        public double Speed { get; set; }
    }
}
