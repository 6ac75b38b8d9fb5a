using Component.UAV;

namespace Component.Transact
{
    /// <summary>
    /// Has the aircraft in flight ask to return: its drone object then asks for a return to its
    /// return point (Intent, IntentParam5-7).
    /// </summary>
    public class Message_SetRTL_0_REQ : MessageObj
    {
        public Message_SetRTL_0_REQ()
        {
            MsgMethod = (byte)eMsgMethod.Req;
            MsgType = (byte)eMsgType.Control;
            MsgClass = (byte)eMsgClass.SetRTL;
            MsgId = 0;
        }
    }
}
