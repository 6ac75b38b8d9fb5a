namespace DEV
{
    /// <summary>
    /// Member ids of the aircraft state (UAVSts); a change of member 255 means all of them.
    /// </summary>
    public enum UAVStsObj : byte
    {
        IsActived,
        IsSameMission,
        IsSameProfile,
        IsAirborn,
        Cnnt,
        Conf,
        LocPos,
        CmdStep,
        OriPos
    }
}
