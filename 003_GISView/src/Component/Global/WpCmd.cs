using Component.Mission;

namespace Component.Global
{
    /// <summary>
    /// The mission commands a route may carry up to the aircraft. By index: 0 fly to a waypoint,
    /// 6 jump back to a command (Param1), 15 and 16 end the route with return or landing
    /// (Param15 counts the route's commands).
    /// </summary>
    public static class WpCmd
    {
        public static readonly byte[] Cmds_AvaliableUplink =
        {
            (byte)FlyCmdId.CMD_FLYTO, (byte)FlyCmdId.CMD_TAKEOFF, (byte)FlyCmdId.CMD_TRANS, (byte)FlyCmdId.CMD_CLIMB,
            (byte)FlyCmdId.CMD_WAITCLIMB, (byte)FlyCmdId.CMD_CIRCLE, (byte)FlyCmdId.CMD_RETURN, (byte)FlyCmdId.CMD_HOVER,
            (byte)FlyCmdId.CMD_ALTKIND, (byte)FlyCmdId.CMD_STARTPTN, (byte)FlyCmdId.CMD_DELAY, (byte)FlyCmdId.CMD_SETSERVO,
            (byte)FlyCmdId.CMD_CAMCTRL, (byte)FlyCmdId.CMD_CHUTECTRL, (byte)FlyCmdId.CMD_GPIOCTRL, (byte)FlyCmdId.CMD_RTL,
            (byte)FlyCmdId.CMD_LAND
        };
    }
}
