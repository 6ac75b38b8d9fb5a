using System.Collections.Generic;
using Component.GIS;

namespace Component.Mission
{
    /// <summary>
    /// The map marks of one mission slot: a waypoint for each Flyto, a shutter for each camera
    /// command and a trace for every command at the point where it runs. Each mark holds its
    /// command in Tag; commands before the first known point get no mark.
    /// </summary>
    public class FlyCompiler
    {
        public List<MarkItem> Wps { get; } = new List<MarkItem>();

        public List<MarkItem> Shutters { get; } = new List<MarkItem>();

        public List<MarkItem> Traces { get; } = new List<MarkItem>();

        public FlyCompiler(IEnumerable<FlyCmdItem> mission)
        {
            AbsPos pos = null;
            foreach (FlyCmdItem cmd in mission)
            {
                if (FlyUtil.IsNavCmd(cmd))
                {
                    // An offset moves the last point, otherwise P3 and P4 are the point; P1 is the
                    // height.
                    AbsPos point = FlyUtil.Param(cmd, 1) == 1 ? FlyUtil.GetAbsPos(cmd, pos)
                        : new AbsPos(FlyUtil.Param(cmd, 3) / 1e7, FlyUtil.Param(cmd, 2) / 1e7);
                    if (point == null)
                        continue;
                    pos = new AbsPos(point.Lng, point.Lat, FlyUtil.Param(cmd, 0));
                    Wps.Add(new MarkItem(null) { Name = "WP" + (Wps.Count + 1), Pos = pos, Tag = cmd });
                }
                if (pos == null)
                    continue;
                if (cmd.Id == (byte)FlyCmdId.CMD_CAMCTRL)
                    Shutters.Add(new MarkItem(null) { Name = cmd.Name, Pos = pos, Tag = cmd });
                Traces.Add(new MarkItem(null) { Name = cmd.Name, Pos = pos, Tag = cmd });
            }
        }
    }
}
