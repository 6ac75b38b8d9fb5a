namespace Component.ULink
{
    /// <summary>
    /// The fields of the aircraft's guide target (field ids: type 0xE1, member, instance 0): its
    /// latitude and longitude (degree), altitude (m above home), whether to guide (1) or stop (0),
    /// and the radius (m). Writing the altitude sends the aircraft to the target.
    /// </summary>
    public enum GsGuideInfo : uint
    {
        commandTarLat = 0xE1000000,
        commandTarLng = 0xE1010000,
        commandAlt = 0xE1020000,
        doGuide = 0xE1030000,
        guideRadius = 0xE1040000
    }
}
