// Stand-in for MahApps.Metro (MahApps.Metro.Controls.Dialogs.MessageDialogResult): the answer of a
// message dialog. The stand-in's dialog has only an OK button, so Affirmative is its one answer.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        Affirmative
    }
}
