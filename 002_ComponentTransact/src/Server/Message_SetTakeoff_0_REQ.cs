using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// Opens the setting of the aircraft (refused in flight).
    /// </summary>
    public class Message_SetTakeoff_0_REQ : MessageObj
    {
        public Message_SetTakeoff_0_REQ()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.SetTakeoff;
            MsgId = 0;
        }
    }
}
