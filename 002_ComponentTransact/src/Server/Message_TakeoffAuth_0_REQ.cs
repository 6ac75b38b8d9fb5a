using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// Asks whether the aircraft may be cleared for takeoff (armed, on the ground).
    /// </summary>
    public class Message_TakeoffAuth_0_REQ : MessageObj
    {
        public byte eventCode;
        public byte bAthr;

        public Message_TakeoffAuth_0_REQ()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.TakeoffAuth;
            MsgId = 0;
        }
    }
}
