namespace Component.Share
{
    /// <summary>
    /// Static, so it can't be instantiated; members are reached through the type name.
    /// </summary>
    public static class TimeUtils
    {
    }
}
