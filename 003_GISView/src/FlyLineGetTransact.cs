namespace GISView
{
    /// <summary>
    /// The commands of a free line (UavCmdBaseToBytes); begun with a box (FlyLineSetTransact),
    /// it uploads them.
    /// </summary>
    public class FlyLineGetTransact : CmdGetTransact
    {
    }
}
