namespace Component.UObj
{
    /// <summary>
    /// A message queued for transmission: command, the sending object's id and its data.
    /// </summary>
    public class TxMsg
    {
        public Defines.CMD_TYPE CmdType;
        public uint ObjId;
        public byte[] MsgData;

        public TxMsg Clone()
        {
            return new TxMsg { CmdType = CmdType, ObjId = ObjId, MsgData = (byte[])MsgData?.Clone() };
        }
    }
}
