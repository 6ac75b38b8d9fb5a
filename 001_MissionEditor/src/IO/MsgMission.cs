using System.Collections.Generic;
using Component.UObj;

namespace Component.Mission.IO
{
    /// <summary>
    /// A mission file's content: the pattern waypoints and the commands, each command carrying
    /// its script lines (Actions).
    /// </summary>
    public class MsgMission
    {
        public uint Crc32 { get; set; }

        public List<UObjFlyPTN> Patterns { get; set; } = new List<UObjFlyPTN>();

        public List<FlyCmdItem> Cmds { get; set; } = new List<FlyCmdItem>();
    }
}
