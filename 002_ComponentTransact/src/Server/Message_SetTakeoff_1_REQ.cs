using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// Sets the flight time the aircraft is insured for (s).
    /// </summary>
    public class Message_SetTakeoff_1_REQ : MessageObj
    {
        public uint insureSec;

        public Message_SetTakeoff_1_REQ()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.SetTakeoff;
            MsgId = 1;
        }
    }
}
