using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// Grants the return the aircraft asked for: it flies back to that point.
    /// </summary>
    public class Message_SetRTL_1_REQ : MessageObj
    {
        public Message_SetRTL_1_REQ()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.SetRTL;
            MsgId = 1;
        }
    }
}
