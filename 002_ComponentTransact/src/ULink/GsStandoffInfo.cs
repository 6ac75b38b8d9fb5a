namespace Component.ULink
{
    /// <summary>
    /// The fields of the aircraft's standoff target (field ids: type 0xE3); a write of its latitude
    /// carries the waypoint's state in its extra.
    /// </summary>
    public enum GsStandoffInfo : uint
    {
        tarLat = 0xE3000000
    }
}
