namespace Component.UAV.Entity
{
    /// <summary>
    /// Which default settings of an aircraft are asked for (the UAV selector asks for a task's).
    /// Written here as Component.UAV's own module is not the planner's to change.
    /// </summary>
    public enum DefaultSetType
    {
        Task
    }
}
