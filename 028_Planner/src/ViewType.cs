namespace Planner
{
    /// <summary> What the map is showing: the planner's view. </summary>
    public enum ViewType
    {
        Planner,
    }
}
