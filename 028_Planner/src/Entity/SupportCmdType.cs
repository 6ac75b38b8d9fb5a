namespace Component.GIS.Entity
{
    /// <summary>
    /// The devices the host may hold a command for (TPLink: the battery's power switch). Written
    /// here as Component.GIS's own module is not the planner's to change.
    /// </summary>
    public enum SupportCmdType
    {
        TPLink
    }
}
