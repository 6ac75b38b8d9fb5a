using System.IO;
using Component.Mission;
using Component.UAV;
using HostShare.Service;

namespace HostShare.UAV
{
    /// <summary>
    /// Holds the missions of the current drone: which slot a loaded mission fills, and loading a
    /// mission file into it.
    /// </summary>
    public class MissionHost
    {
        /// <summary>
        /// Slot of UAVItem.Mission that the next loaded mission fills.
        /// </summary>
        public int MisPointer { get; set; }

        /// <summary>
        /// Compiles the mission script of the file into slot MisPointer of the current drone. A line
        /// that does not compile is logged and left out.
        /// </summary>
        public void LoadMavFile(string path)
        {
            var cmds = MissionParser.Compile(File.ReadAllText(path), msg =>
            {
                if (msg.Level == CmpEventArgs.MsgType.Error)
                    LogHelper.WriteLog(LogHelper.LogType.Error, $"{path}({msg.ErrorRow + 1}): {msg.MsgText}");
            }, path);
            var slot = UAVAdmin.CurUav?.Mission[MisPointer];
            if (slot == null)
                return;
            slot.Clear();
            slot.AddRange(cmds);
            // The aircraft's map marks follow its mission.
            UAVAdmin.CurUav.NotifyStateChanged(nameof(UAVItem.Mission));
        }
    }
}
