using Component.UObj;
using Component.Comm.Channel;
using Component.Comm;
using Component.Comm.Ctrl;
using Component.UObj.Pros;
using Component.Mission;
using Component.Survey;
using MahApps.Metro.IconPacks;

namespace HostShare.GUI
{
    public static partial class FileSelect
    {
        public static event FileSelectHandler FileSelectEvent;
        /// <summary>
        /// Raises FileSelectEvent with the chosen name; with no subscribers nothing happens.
        /// </summary>
        public static void Select(string fileName)
        {
            if (FileSelectEvent != null)
                FileSelectEvent(fileName);
        }
    }
}
