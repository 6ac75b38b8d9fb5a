namespace Planner
{
    /// <summary>
    /// The planner's data: the plan database of the open project.
    /// </summary>
    public static class Welkin
    {
        public static PlanDb PlanDb { get; } = new PlanDb();
    }
}
