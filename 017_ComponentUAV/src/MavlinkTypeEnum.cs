namespace Component.UAV
{
    /// <summary>
    /// Kind of the value of a UAVItem that changed last (UAVItem._PropertyType).
    /// </summary>
    public enum MavlinkTypeEnum
    {
        PROPERTY_NONE,
        PROPERTY_DISTANCE_TO_HOME
    }
}
