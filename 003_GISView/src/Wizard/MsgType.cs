/*
 * Picks a warning or an information box in HostWizard.PopMsg.
 */
namespace GISView.Wizard
{
    public enum MsgType
    {
        Info,
        Warn
    }
}
