namespace Component.Transact
{
    /// <summary>
    /// What a drone asks for (its drone object's Intent).
    /// </summary>
    public enum eIntent : byte
    {
        None = 0,
        ReturnToLaunch = 1
    }
}
