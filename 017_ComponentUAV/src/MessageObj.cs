namespace Component.UAV
{
    /// <summary>
    /// The four bytes that name a message: method, type, class and id.
    /// </summary>
    public class MessageObj
    {
        public byte MsgMethod;
        public byte MsgType;
        public byte MsgClass;
        public byte MsgId;
    }
}
