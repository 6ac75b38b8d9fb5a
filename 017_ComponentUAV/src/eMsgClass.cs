namespace Component.UAV
{
    /// <summary>
    /// The class of a message: what it is about.
    /// </summary>
    public enum eMsgClass : byte
    {
        SetTakeoff = 1,
        TakeoffAuth = 2,
        SetRTL = 3,
        MissionSummary = 4,
        Control = 12
    }
}
