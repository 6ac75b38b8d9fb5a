// Stand-in for Ookii.Dialogs.Wpf (VistaFolderBrowserDialog): a folder picker for WPF callers,
// handing on to the framework's folder browser dialog.
using System.Windows.Forms;

namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        /// <summary>The folder chosen; also the folder the dialog opens at.</summary>
        public string SelectedPath { get; set; }

        /// <summary>True when a folder was chosen, false when the dialog was cancelled.</summary>
        public bool? ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = SelectedPath ?? string.Empty })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
