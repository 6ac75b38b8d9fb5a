namespace GISView
{
    /// <summary>
    /// Where an upload goes, for the handlers TranAct calls when it ends: the command route or
    /// the free line.
    /// </summary>
    public enum TransType
    {
        CMD_DESTINATION,
        NAVDATA_DESTINATION
    }
}
