namespace Component.Survey
{
    /// <summary>
    /// The services the planner calls.
    /// </summary>
    public class Srvs
    {
        public PlanService PlanService { get; } = new PlanService();
    }
}
