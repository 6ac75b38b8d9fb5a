using Component.UAV;

namespace Component.Survey
{
    /// <summary>
    /// A drone as the planner flies it: terrain following may hold it HeldTime times in front of
    /// a waypoint to climb.
    /// </summary>
    public class UAVPlanUAV : UAVItem
    {
        public int HeldTime { get; set; }

        public UAVPlanUAV(string name) : base(name)
        {
        }
    }
}
