namespace Component.Transact
{
    /// <summary>
    /// The state an operation was in when a TransactException was raised.
    /// </summary>
    public enum eState
    {
        ReadFlash = 1
    }
}
