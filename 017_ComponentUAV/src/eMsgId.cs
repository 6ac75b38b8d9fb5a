namespace Component.UAV
{
    /// <summary>
    /// Message ids a class has beside its numbered steps (0, 1).
    /// </summary>
    public enum eMsgId : byte
    {
        ControlSave = 1
    }
}
