/*
 * Broadcasts a chosen file name to every handler subscribed to the static FileSelectEvent; Select
 * does nothing when no handler is attached.
 */
using Component.UObj;
using Component.Comm;
using Component.Mission;
using Component.Survey;

namespace HostShare.GUI
{
    public static partial class FileSelect
    {
        public delegate void FileSelectHandler(string fileName);

        public static event FileSelectHandler FileSelectEvent;
        public static void Select(string fileName)
        {
            if (FileSelectEvent != null)
                FileSelectEvent(fileName);
        }
    }
}
