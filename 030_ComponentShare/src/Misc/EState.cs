namespace Component.Share.Misc
{
    /// <summary>
    /// Whether a link is up.
    /// </summary>
    public enum EState
    {
        OffLine,
        OnLine
    }
}
