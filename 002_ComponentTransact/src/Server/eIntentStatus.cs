namespace Component.Transact
{
    /// <summary>
    /// How a drone's request stands (its drone object's IntentStatus).
    /// </summary>
    public enum eIntentStatus : byte
    {
        None = 0,
        Requested = 1,
        Accepted = 2
    }
}
