namespace Planner.Models
{
    /// <summary> The aircraft's parameters the map editing keeps to: its safe distance (m). </summary>
    public class PlanModel
    {
        public static PlanModel Instance { get; } = new PlanModel();

        public UasParam UasParam { get; } = new UasParam();
    }

    public class UasParam
    {
        public double SafeDistance { get; set; } = 50;
    }
}
