namespace Component.UAV
{
    /// <summary>
    /// What the transaction manager did with a transaction: refused it in HIL mode, queued it in
    /// real mode, or saw it time out.
    /// </summary>
    public enum TransactModeEvt
    {
        PushedInHIL,
        PushedInREAL,
        Timeout
    }
}
