using System.Collections.Generic;
using System.Linq;
using Component.Global;
using Component.Transact;
using Component.UAV;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The route of a task as the aircraft takes it: UavCmdBaseToBytes turns the task's points
    /// into uplink commands. Begun with a box (CmdSetTransact), it uploads them as the mission.
    /// </summary>
    public class CmdGetTransact : TransactSetMission
    {
        public CmdGetTransact() : this(UAVAdmin.CurUav, null)
        {
        }

        protected CmdGetTransact(UAVItem aItem, string misFile) : base(aItem, misFile)
        {
        }

        public TransactBox TransactBox { get; protected set; }

        /// <summary>
        /// One command per point, in order; a jump gets the number of the command it jumps to
        /// (Param1) and an end command the number of commands before it (Param15). breakIndex
        /// becomes the number of the command at the break point (0 without one).
        /// </summary>
        public List<CommandInfo> UavCmdBaseToBytes(List<NavPoint> points, ref int breakIndex, string uavName = null)
        {
            var cmds = UavCmdBaseToBytes(points);
            breakIndex = System.Math.Max(points.FindIndex(p => p.BreakPoint || p.LandType == LANDTYPE.DBREAK), 0);
            return cmds;
        }

        public List<CommandInfo> UavCmdBaseToBytes(List<NavPoint> points)
        {
            var cmds = points.Select(p => new CommandInfo
            {
                CmdId = p.CmdId, Lat = p.LonLat.Lat, Lng = p.LonLat.Lng, Alt = p.TargetAlt1, Speed = p.numSpeed
            }).ToList();
            for (var i = 0; i < cmds.Count; i++)
            {
                if (cmds[i].CmdId == WpCmd.Cmds_AvaliableUplink[6])
                    cmds[i].Param1 = points.FindIndex(p => p.PointId == points[i].ParentId);
                else if (cmds[i].CmdId == WpCmd.Cmds_AvaliableUplink[15] || cmds[i].CmdId == WpCmd.Cmds_AvaliableUplink[16])
                    cmds[i].Param15 = i;
            }
            return cmds;
        }

        /// <summary>
        /// The commands as text, one after another.
        /// </summary>
        public string UavCmdBaseToString(List<CommandInfo> cmds) => string.Join(";", cmds);
    }
}
