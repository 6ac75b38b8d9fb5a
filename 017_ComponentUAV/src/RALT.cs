namespace Component.UAV
{
    /// <summary>
    /// Height band of a fence: all heights, between flight heights, or above ground.
    /// </summary>
    public enum RALT
    {
        ALL,
        FLI,
        ACT
    }
}
