namespace Component.UObj
{
    /// <summary>
    /// One entry of a message object's transmit or receive queue.
    /// </summary>
    public class MsgData4
    {
    }
}
