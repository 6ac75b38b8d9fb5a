namespace Component.UAV
{
    /// <summary>
    /// A drone's mission summary as a message: the flight time it may fly (s) and the version of
    /// the mission it holds.
    /// </summary>
    public class MissionSummary_Cmd : MessageObj
    {
        public uint timeFlySec;
        public uint misVer;

        public MissionSummary_Cmd()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.MissionSummary;
            MsgId = 0;
        }
    }
}
