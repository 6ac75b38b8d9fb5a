namespace Component.UAV
{
    /// <summary>
    /// The kind of a message.
    /// </summary>
    public enum eMsgType : byte
    {
        Control = 1
    }
}
