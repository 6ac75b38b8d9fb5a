namespace GISView
{
    /// <summary>
    /// What an upload carries: the command route or a free line.
    /// </summary>
    public enum PKT_TYPE
    {
        CMD_WAY_TYPE,
        FLYLINE_TYPE
    }
}
