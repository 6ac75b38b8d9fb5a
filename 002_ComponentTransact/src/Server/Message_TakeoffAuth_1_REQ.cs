using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// Clears the aircraft for takeoff (bAthr 1) for timeLeftSec, if its authorization state is
    /// still state; it then climbs to its takeoff altitude.
    /// </summary>
    public class Message_TakeoffAuth_1_REQ : MessageObj
    {
        public byte bAthr;
        public uint timeLeftSec;
        public uint state;

        public Message_TakeoffAuth_1_REQ()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.TakeoffAuth;
            MsgId = 1;
        }
    }
}
