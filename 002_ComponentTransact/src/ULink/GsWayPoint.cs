namespace Component.ULink
{
    /// <summary>
    /// The command fields of a waypoint on the aircraft (field ids: type 0xE2, member n); a write
    /// of one carries the waypoint's state in its extra.
    /// </summary>
    public enum GsWayPoint : uint
    {
        Cmd0 = 0xE2000000,
        Cmd1 = 0xE2010000,
        Cmd2 = 0xE2020000,
        Cmd3 = 0xE2030000,
        Cmd4 = 0xE2040000,
        Cmd5 = 0xE2050000,
        Cmd6 = 0xE2060000,
        Cmd7 = 0xE2070000,
        Cmd8 = 0xE2080000,
        Cmd9 = 0xE2090000,
        Cmd10 = 0xE20A0000,
        Cmd11 = 0xE20B0000,
        Cmd12 = 0xE20C0000
    }
}
