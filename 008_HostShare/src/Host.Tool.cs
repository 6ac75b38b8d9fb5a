using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Component.TPLinkNS;
using HostShare.Service;
using HostShare.UAV;

namespace HostShare
{
    /// <summary>
    /// The host as a tool window sees it: where its prompts go, the host build, the link it works
    /// on and the device changes.
    /// </summary>
    public static partial class Host
    {
        /// <summary>
        /// Shows a message to the user; a tool window sets its own.
        /// </summary>
        public static Action<string> PromptProc { get; set; }

        public static HostVer GetHostVer() => new HostVer(Assembly.GetEntryAssembly() ?? typeof(Host).Assembly);

        /// <summary>
        /// The aircraft of the fleet on that link becomes the current one, so the host's commands
        /// follow the link the tool connected.
        /// </summary>
        public static void AutoUpdate(TPLink link)
        {
            var item = UAVAdmin.UavList.FirstOrDefault(u => u.DataLink == link);
            if (item != null) UAVAdmin.Select(item);
        }

        /// <summary>
        /// A device came (isRemove false) or went (see DevMonitor).
        /// </summary>
        public static event DevMonitor.DevHandler DeviceChangedCallBack
        {
            add => DevMonitor.gDevChangedEvent += value;
            remove => DevMonitor.gDevChangedEvent -= value;
        }

        /// <summary>
        /// The host program's build: FileDate is the date of its file.
        /// </summary>
        public class HostVer
        {
            public HostVer(Assembly host)
            {
                FileDate = File.GetLastWriteTime(host.Location).ToString("yyyy-MM-dd");
            }

            public string FileDate { get; }
        }
    }
}
