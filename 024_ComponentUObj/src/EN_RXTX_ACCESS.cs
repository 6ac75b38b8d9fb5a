namespace Component.UObj
{
    /// <summary>
    /// A member is read and written (the default) or only read.
    /// </summary>
    public enum EN_RXTX_ACCESS
    {
        RD_WR,
        RD_ONLY
    }
}
