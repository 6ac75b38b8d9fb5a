namespace Component.UAV
{
    /// <summary>
    /// Phase of a transaction: not posted yet, running its steps, done.
    /// </summary>
    public enum TransEvent
    {
        READY,
        STEP,
        END
    }
}
