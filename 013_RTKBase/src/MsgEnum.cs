namespace RTKBase
{
    /// <summary>How a command to the radio ended.</summary>
    public enum MsgEnum
    {
        Success,
        Failed
    }
}
